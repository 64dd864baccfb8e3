/*
 * Keeps the one transform dropped on this target. Adding a drop stores it and slides it to the
 * target's left edge at the target's height; removing a drop only clears the reference.
 */
using UnityEngine;

public class EstadoDropTarget : MonoBehaviour
{
    public Transform dropSlot;

    
    public bool tenteAdicionarNovoDrop(Transform novoDrop){
                
        dropSlot = novoDrop;
        moverDropParaTarget();
        return true;
    }

    public bool tenteRemoverDrop(){
        
        dropSlot = null;
        return true;
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void moverDropParaTarget() {
 
        Bounds collider = transform.GetChild(0).GetComponent<Renderer>().bounds;
        Bounds dropBounds = dropSlot.GetChild(0).GetComponent<Renderer>().bounds;

        // dropSlot's pivot goes half the drop's rendered width to the right of the target child's
        // left bound, e.g. min.x 2 and extents.x 0.5 give x 2.5.
        float x = collider.min.x + dropBounds.extents.x;
        dropSlot.position = new Vector3(x, transform.position.y, dropSlot.position.z);

    }

}
