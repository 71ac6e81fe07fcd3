using UnityEngine;

/// <summary>
/// A catchable fish of the fishing game; rewardValue is the gold paid when it is caught.
/// </summary>
public class Fish : MonoBehaviour
{
    public int rewardValue;
}
