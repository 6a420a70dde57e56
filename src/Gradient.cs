/*
 * Declares an empty class tagged with a UI effects menu attribute.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient {

}
