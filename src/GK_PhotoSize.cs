/*
 * Two photo size options, small and normal.
 */
using UnityEngine;

public enum GK_PhotoSize
{
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}
