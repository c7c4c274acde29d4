/*
 * Switches a set of objects over (each to the opposite of its state) on every Toggle; Reset
 * switches them back to how they were before the first Toggle.
 */
using UnityEngine;

public class ToggleActiveHelper : MonoBehaviour
{
    [SerializeField] private GameObject[] targets = new GameObject[0];

    private bool toggled;

    public void Toggle()
    {
        toggled = !toggled;
        foreach (GameObject target in targets)
        {
            target.SetActive(!target.activeSelf);
        }
    }

    public void Reset()
    {
        if (toggled)
        {
            Toggle();
        }
    }
}
