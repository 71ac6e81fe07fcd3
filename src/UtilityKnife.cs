using UnityEngine;

/// <summary>
/// The utility knife. While it is held the cuttable objects (tag "Cutable", e.g. the tape on a box)
/// have their colliders on, so the blade can reach them.
/// </summary>
public class UtilityKnife : MonoBehaviour
{
    public bool canCut;

    public void enableCutables()
    {
        SetCutables(true);
    }

    public void disableCutables()
    {
        SetCutables(false);
    }

    private void SetCutables(bool enabled)
    {
        if (canCut == enabled)
        {
            return;
        }
        canCut = enabled;
        foreach (GameObject cutable in GameObject.FindGameObjectsWithTag("Cutable"))
        {
            Collider2D cutableCollider = cutable.GetComponent<Collider2D>();
            if (cutableCollider != null)
            {
                cutableCollider.enabled = enabled;
            }
        }
    }
}
