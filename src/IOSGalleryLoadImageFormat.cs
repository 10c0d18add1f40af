/*
 * Image format to use when loading from the gallery: PNG or JPEG.
 */
using UnityEngine;

public enum IOSGalleryLoadImageFormat
{
	PNG,
	JPEG
}
