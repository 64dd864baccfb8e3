/*
 * Empty component; attaching it adds no behaviour.
 */
using UnityEngine;

public class DropTargetBehavior : MonoBehaviour
{
    // Start is called before the first frame update
    void Start(){
    
    }

    // Update is called once per frame
    void Update(){
    
    }
}
