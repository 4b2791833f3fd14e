/*
 * Declares a component with empty Start and Update, so it adds no behaviour beyond being
 * attachable.
 */
using UnityEngine;

public class PickupSeed : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
