/*
 * Records which block occupies one slot and snaps that block into place; both try methods always
 * succeed and return true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EstadoDropTargetPanel : MonoBehaviour
{

    //dropslot eh o que contara se ha um bloco dentro do target ou nao (caso nao, dropslot==null)
    [NonSerialized]
    public Transform dropSlot;

    private Transform canvas;

    public bool tenteAdicionarNovoDrop(Transform novoDrop){
            
        this.dropSlot = novoDrop;
       
       moverDropParaTarget();

        return true;
    }

    public bool tenteRemoverDrop(){
        
        dropSlot = null;
        //removeu
        return true;
    }

    // Start is called before the first frame update
    void Start(){
        canvas = GameObject.Find("Canvas").transform;
            
    }

    public void moverDropParaTarget(){//chamado apos algum slot de drop atualizar o transform dele, essaa funcao move ele corretamente para a posicao do target 
        
        RectTransform panelFaixa = this.transform.GetChild(0).GetComponent<RectTransform>();
        RectTransform drop = this.dropSlot.GetChild(0).GetComponent<RectTransform>();
        // Half the width difference, scaled to world units by the canvas scale. For a 300 strip, a
        // 200 block and a 0.5 scale, (300-200)/2*0.5 = 25, so the block root sits 25 units left of
        // the strip's x.
        float dif = (panelFaixa.rect.width - drop.rect.width)/2 * canvas.transform.localScale.x;
        dropSlot.GetComponent<RectTransform>().position = new Vector3(panelFaixa.position.x - dif,panelFaixa.position.y,canvas.transform.position.z);
    }
}
