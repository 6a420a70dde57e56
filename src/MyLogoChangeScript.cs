using UnityEngine;

/// <summary>
/// The logo's own script, which CanvasManager enables once the intro is over.
/// </summary>
public class MyLogoChangeScript : MonoBehaviour
{
}
