using UnityEngine;

/// <summary>
/// Both hooks are empty, so attaching this never changes its object.
/// </summary>
public class DisableIfNoActiveRun : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
