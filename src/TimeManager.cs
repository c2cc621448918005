/*
 * Holds a public day counter, starting at 1, for other components to use.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public int currentDay = 1;
}
