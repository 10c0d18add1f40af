/*
 * An empty component with no fields or methods; it adds no behaviour.
 */
using UnityEngine;

public class UI_AutoScale : MonoBehaviour {

}
