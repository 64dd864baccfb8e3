/*
 * Empty component with no behaviour; attaching it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropTargetBehaviorPanel : MonoBehaviour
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
