/*
 * Lets a block be dragged into a slot, swapped with the block already in that slot, sent back to
 * its list, or clicked into the first free slot. The component sits on a child of the block and
 * always moves transform.parent, which is the block root. On pointer-down it locks the containing
 * scroll view. Any movement while the pointer is held starts a drag and lifts the block onto the
 * canvas. On pointer-up it either raycasts for a tagged target or treats the press as a click,
 * then unlocks scrolling. Slot occupancy is stored both in each slot's
 * EstadoDropTargetPanel.dropSlot and in this block's dropTargetAtual, so the two must always
 * change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;

public class DragNDropPanel: MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler {

    private Color originalColor;
    private bool dragging;
    private bool emCimaDrop;
    /// <summary>
    /// Distance from the camera to the block root, taken at pointer-down; OnDrag samples the
    /// pointer ray at this distance.
    /// </summary>
    private float distance;
    /// <summary>
    /// Captured once in Start, relative to paiDoPai; irParaPosOriginal returns the block here.
    /// </summary>
    private Vector3 posicaoOriginal; //posicao onde o gameobject comeca

    private Vector3 mousePosInicial;
    private Transform canvas;
    private Transform scrollview;
    private Transform dropTargets;
    private Transform target;

    /// <summary>
    /// Correcao width saved by inserirNoTarget before it is widened to this block's width, and put
    /// back by removerDrop.
    /// </summary>
    private float tamanhoCorrecaoOriginal;

    [NonSerialized]
    public Transform dropTargetAtual;

    /// <summary>
    /// Original parent of the block root, restored whenever the block leaves a slot.
    /// </summary>
    private Transform paiDoPai;

    public AudioSource somLevantaBloco;
    public AudioSource somColocaBloco;

    private List<RaycastResult> dropTargetResults = new List<RaycastResult>();

    private Color mouseOverColor = new Color(253f/255f, 223f/255f, 188f/255f);

    public void irParaPosOriginal() {
        transform.parent.localPosition = posicaoOriginal;
    }

    public void irParaTopo() {
        // SetParent appends the block as the canvas's last child, so the dragged block is drawn
        // above the scroll views.
        transform.parent.SetParent(canvas);
    }

    public void restaurarPai() {
        transform.parent.SetParent(paiDoPai);
    }

    /// <summary>
    /// Both axes are off while the pointer is held, so the scroll view does not scroll instead of
    /// the block moving; OnPointerUp turns them back on.
    /// </summary>
    private void scrollViewHorizontalVerticalMovement(bool estado) {
        scrollview.GetComponentInParent<ScrollRect>().horizontal = estado;
        scrollview.GetComponentInParent<ScrollRect>().vertical = estado;
    }

 

    private void Start() {
        originalColor = GetComponent<Image>().color;
        posicaoOriginal = transform.parent.localPosition;
        paiDoPai = transform.parent.parent;
        canvas = GameObject.Find("Canvas").transform;
        // Finds the instantiated targets prefab by name; only the click-to-place path uses it.
        dropTargets = GameObject.Find("DropTargets(Clone)").transform;

        somLevantaBloco = GameObject.Find("somLevantaBloco").GetComponent<AudioSource>();
        somColocaBloco = GameObject.Find("somColocaBloco").GetComponent<AudioSource>();
    }

    public void OnPointerEnter(PointerEventData eventData) {
        GetComponent<Image>().color = mouseOverColor;
    }

    public void OnPointerExit(PointerEventData eventData) {
        GetComponent<Image>().color = originalColor;
    }
    
    public void OnPointerDown(PointerEventData eventData){
        distance = Vector3.Distance(transform.parent.position, Camera.main.transform.position);
        mousePosInicial = Input.mousePosition;

        //salva referencia para o scroll view que esta contendo o bloco
        scrollview = transform.parent.parent.parent.parent.parent;

        scrollViewHorizontalVerticalMovement(false);
               
    }

    public void OnDrag(PointerEventData eventData){

        if(!dragging){//se esta segurando o botao do mouse porem ainda nao esta arrastando 
            // Any pointer movement since pointer-down, even one pixel, turns the press into a
            // drag; with no movement, OnPointerUp treats the press as a click.
            if((mousePosInicial - Input.mousePosition).magnitude > 0){
                dragging = true;
                somLevantaBloco.Play();//toca som
                irParaTopo();
                Debug.Log("arrastanto");
            }
        }

        if(dragging){
            //segue o mouse

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
            Vector3 pos = ray.GetPoint(distance);
            // z is pinned to the canvas plane, so the block stays on the UI plane while it follows
            // the pointer.
            transform.parent.position = new Vector3(pos.x,pos.y,canvas.position.z);
        }
    }
    
    bool isTarget(RaycastResult item)
    {
        return item.gameObject.tag=="target";
    }

    public void OnPointerUp(PointerEventData eventData){

        if(dragging){//se esta arrastando

            GraphicRaycaster graphicRaycaster = canvas.GetComponent<GraphicRaycaster>();
            dropTargetResults.Clear();
            graphicRaycaster.Raycast(eventData, dropTargetResults);
            // When no hit is tagged target, Find returns a default RaycastResult whose isValid is
            // false. The slot is the tagged object's parent.
            RaycastResult result = dropTargetResults.Find(item => item.gameObject.tag=="target");

            //salva referencia do target caso exista 
            if(result.isValid){
                target = dropTargetResults.Find(isTarget).gameObject.transform.parent;                       
            }
            
            if(result.isValid){
                emCimaDrop = true;//soltou em cima de um target
            }else{
                emCimaDrop = false;//soltou fora de um target
            }

            dragging = false; 


            if(emCimaDrop){
                soltouEmCimaDeUmTarget();
            }

            else{
                soltouForaDeUmTarget();
            }
            



        }
        else{
            
            //clicou no drop e nao arrastou
            clicouDrop();
        }

        // ------------ repondo valores iniciais ------------
        dragging = false;
        emCimaDrop = false;
        scrollViewHorizontalVerticalMovement(true);
        
    }

    
        
    

    private void soltouEmCimaDeUmTarget(){
        
        Debug.Log(target.name);
        somColocaBloco.Play();//toca som
        
        
        //o target mais atual esta vazio
        if(target.childCount==2){
            Debug.Log("Soltou em cima de um target desocupado");
            removerDrop();
            inserirNoTarget(target);
            
        }
        //o target mais atual esta ocupado
        else{
            Debug.Log("Soltou em cima de um target ocupado"); 

            // Index 1 is where inserirNoTarget puts the block that occupies a slot.
            DragNDropPanel dragTargetOcupado = target.GetChild(1).GetComponentInChildren<DragNDropPanel>();
            Transform tempTarget = this.dropTargetAtual; //guarda o drop para um bkp posterior

            // Swap example: block A in slot 1 is dropped on slot 2, which holds B. B goes back to
            // its list, A leaves slot 1, A enters slot 2, and B enters slot 1. If A came from the
            // list, B just returns to its list.
            dragTargetOcupado.removerDrop();

            if(this.dropTargetAtual == null){//soltando de um target para um target em que nao ha um drop atuando         
                inserirNoTarget(target);
            }else{
                
                //tira o drop do target que ele esta agora
                removerDrop();
                //primeiro target ocupado vai pro target em que o drop estava anteriormente
                inserirNoTarget(target);
                //coloca o target original(vazio agora) o drop que estava no target para o qual o drop se moveu 
                dragTargetOcupado.inserirNoTarget(tempTarget);
            }

            
        }
    }
    private void soltouForaDeUmTarget(){
        Debug.Log("Soltou fora de um target");
        somColocaBloco.Play();//toca som
       removerDrop();
    }

    private void clicouDrop(){
        somColocaBloco.Play();//toca som


        //drop ja pertence a algum target
        if(dropTargetAtual!=null){
            Debug.Log("clicou, o drop esta no target");
            
            // Clicking a placed block sends it back to its list.
            removerDrop();


        }
        else{
            Debug.Log("clicou, o drop nao esta no target");

            int pos = getPrimeiraPosVaziaTargets();

            //nao encontrou solucao possivel 
            if(pos == -1){
                Debug.Log("Nao ha posicao disponivel");
            }else{
                inserirNoTarget(dropTargets.GetChild(pos));
            }
                       
        }
        
    }

    private void inserirNoTarget(Transform target){
        
        EstadoDropTargetPanel estadoDropTarget = target.GetComponent<EstadoDropTargetPanel>();
        // tenta colocar o drop no slot do target
        if(estadoDropTarget.tenteAdicionarNovoDrop(transform.parent)){
            dropTargetAtual = target;
            

            transform.parent.SetParent(target);           
            transform.parent.SetSiblingIndex(1);//tudo dentro de target eh vizualmente maior entao eh preciso inseri-lo no index 1 porque ele segue a ordem de renderizacao e ele tem que ficar atras do que fica apenas dentro de target
        
            
            // The slot's Correcao image is hidden and its layout width set to the block's width,
            // so the slot resizes around the block.
            Transform correcao = target.Find("Correcao").transform;
            correcao.GetComponent<Image>().enabled = false;
            tamanhoCorrecaoOriginal = correcao.GetComponent<LayoutElement>().preferredWidth;
            correcao.GetComponent<LayoutElement>().preferredWidth = this.GetComponent<LayoutElement>().preferredWidth ;
        }
            
        
    }

    private void removerDrop(){
        

        if(dropTargetAtual!=null){
            //avisa o target que o drop foi removido e restaura a largura da correcao
            if(dropTargetAtual.transform.GetComponent<EstadoDropTargetPanel>().tenteRemoverDrop() == true){
                
                Transform correcao = dropTargetAtual.Find("Correcao").transform;
                correcao.GetComponent<Image>().enabled = false;
                correcao.GetComponent<LayoutElement>().preferredWidth = tamanhoCorrecaoOriginal ;
                dropTargetAtual = null;                
                // The parent is restored before moving, because posicaoOriginal is a local
                // position relative to paiDoPai.
                restaurarPai();
                irParaPosOriginal();
            }else{//caso nao deu pra remover
                dropTargetAtual.transform.GetComponent<EstadoDropTargetPanel>().moverDropParaTarget();
            } 
        }else{
            restaurarPai();
            irParaPosOriginal();
        }
       

    }

    //retorna a posicao do indice do target vazio mais a esquerda, caso nao haja nenhum, retorna -1
    private int getPrimeiraPosVaziaTargets(){
        
        Transform target;

        // Scans in hierarchy order, so clicked blocks fill slots in child order.
        for(int i=0;i<dropTargets.childCount;i++){
            target = dropTargets.GetChild(i);
            EstadoDropTargetPanel targetEstado = target.GetComponent<EstadoDropTargetPanel>();

            if(targetEstado.dropSlot == null)
                return i;
        }

        return -1;

    }
    
}
