/*
 * Switches between tabbed panels: opening an index hides every content panel and every tab's first
 * child, then shows only the chosen pair, starting from index 0.
 */
using UnityEngine;

public class ControlSchemeTab : MonoBehaviour
{
    public GameObject[] tabs;
    public GameObject[] contents;
    private void Start()
    {
        OpenPanel(0);
    }
    public void OpenPanel(int index)
    {
        foreach (var item in contents)
        {
            item.SetActive(false);
        }
        // The two arrays are matched by position, so the index must be valid in both.
        contents[index].SetActive(true);

        foreach (var item in tabs)
        {
            item.transform.GetChild(0).gameObject.SetActive(false);
        }
        tabs[index].transform.GetChild(0).gameObject.SetActive(true);
        
    }
    void Update()
    {
        
    }
}
