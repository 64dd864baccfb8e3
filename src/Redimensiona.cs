/*
 * Lets the player drag three divider handles, the first three children of this object, to resize
 * the screen's panels. OnPointerDown records the parent's distance from the camera and raycasts
 * the canvas to learn which handle was pressed, storing the mode in movimento. OnDrag projects the
 * mouse to that distance and passes the point to movimentaVertical, movimentaHorizontal or both,
 * which clamp it and resize the background, the scrolls, the execute button and the other
 * dividers. verificaLayoutInvalidoECorrige sends out-of-range dividers back to their limits a
 * frame later. Start must run first, since the other methods use the references it caches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;

public class Redimensiona : MonoBehaviour, IDragHandler, IPointerDownHandler{
    bool dragging = false;
    /// <summary>
    /// Distance from the handles' parent to the main camera, measured on press; OnDrag takes the
    /// point this far along the mouse ray.
    /// </summary>
    float distance;

    Transform canvas;
    Vector3 mousePosInicial;

    //Paineis de divisao
    Transform panelVer;
    Transform panelHor;
    Transform panelAmbos;

    //Rects
    RectTransform canvasRT;
    RectTransform panelVerRT;
    RectTransform panelHorRT;
    RectTransform FundoPanelRT;
    RectTransform DropScrollRT;
    RectTransform TargetScrollRT;
    RectTransform ExecutarRT; 
    
    //Elementos da tela
    public Transform Fundo;
    public Transform DropScroll;
    public Transform TargetScroll;
    public Transform Executar;

    /// <summary>
    /// Target scroll width and drop scroll height as they are at Start, used as the margins that
    /// set the left and bottom drag limits.
    /// </summary>
    float larguraTargetPadrao;
    float alturaDropsPadrao;

    //0=vertical, 1=horizontal, 2=ambos  
    int movimento;

    List<RaycastResult> dropTargetResults = new List<RaycastResult>();
    
    void Start(){
        canvas = GameObject.Find("Canvas").transform;
        canvasRT = canvas.GetComponent<RectTransform>();
        
        panelVer = transform.GetChild(0).transform;
        panelHor = transform.GetChild(1).transform;
        panelAmbos = transform.GetChild(2).transform;
        
        panelVerRT = panelVer.GetComponent<RectTransform>();
        panelHorRT = panelHor.GetComponent<RectTransform>();
        FundoPanelRT = Fundo.GetChild(0).GetComponent<RectTransform>();
        DropScrollRT = DropScroll.GetComponent<RectTransform>();
        TargetScrollRT = TargetScroll.GetComponent<RectTransform>();
        ExecutarRT = Executar.GetComponent<RectTransform>();
        larguraTargetPadrao = TargetScrollRT.rect.width;
        alturaDropsPadrao = DropScrollRT.rect.height;
    }
   
    public void OnPointerDown(PointerEventData eventData){
        distance = Vector3.Distance(transform.parent.position, Camera.main.transform.position);
        
        //Detectando clique
        mousePosInicial = Input.mousePosition;
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();

        dropTargetResults.Clear();
        gr.Raycast(eventData, dropTargetResults);

        // The first raycast result is taken as the pressed handle, and its object name picks the
        // mode; any other name gives -1, which OnDrag only logs.
        switch (dropTargetResults[0].gameObject.name){
            case "Panel Vertical":
                movimento = 0;
                break;
            case "Panel Horizontal":
                movimento = 1;
                break;
            case "Panel Ambos":
                movimento = 2;
                break;
            default:
                Debug.Log("Isso nunca deveria ser executado");
                movimento = -1;
                break;
        }
    }
    public void OnDrag(PointerEventData eventData){
        
        //Precisa arrastar um pouco para startar a drag, se nao dragging vai ser inicializado em true, pois click tambem conta.
        if (dragging == false){
            // Any movement since the press starts the drag, so a press with no movement leaves
            // dragging false.
            if( (mousePosInicial - Input.mousePosition).magnitude > 0 ) {
                dragging = true;
                Debug.Log("arrastanto");
            }
        }

        if (dragging == true) {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 rayPoint = ray.GetPoint(distance);
            // Canvas size in world units: rect size times canvas scale, e.g. a 1920-wide rect at
            // scale 0.01 gives 19.2.
            Vector2 tamanhoTelaAtual = new Vector2(canvasRT.rect.size.x * canvas.localScale.x, canvasRT.rect.size.y * canvas.localScale.y);

            switch (movimento) {
                case 0:
                    movimentaVertical(rayPoint, tamanhoTelaAtual);
                    break;
                case 1:
                    movimentaHorizontal(rayPoint, tamanhoTelaAtual);
                    break;
                case 2:
                    movimentaVertical(rayPoint, tamanhoTelaAtual);
                    movimentaHorizontal(rayPoint, tamanhoTelaAtual);
                    break;
                default:
                    Debug.Log("Isso nunca deveria ser executado");
                    break;
            }
        }
    }

    void movimentaVertical(Vector3 rayPoint, Vector2 tamanhoTelaAtual) {
        
        // With a screen 19.2 wide, larguraTargetPadrao 300 and scale 0.01, the left limit is -(9.6
        // - 3) = -6.6 and the right limit is 0.25 * 19.2 = 4.8.
        float limiteEsq = - 1 * (tamanhoTelaAtual.x/2 - larguraTargetPadrao * canvas.localScale.x);

        if(rayPoint.x < limiteEsq) {
            rayPoint = new Vector3(limiteEsq, rayPoint.y, rayPoint.z);
        }else if (rayPoint.x > 0.25f * tamanhoTelaAtual.x) {
            rayPoint = new Vector3(0.25f * tamanhoTelaAtual.x, rayPoint.y, rayPoint.z);
        }
        
        panelVer.position = new Vector3(rayPoint.x, panelVer.position.y, canvas.position.z);
        panelAmbos.position = new Vector3(rayPoint.x, panelAmbos.position.y, canvas.position.z);
        // This runs after the divider has moved, so panelVerRT.offsetMin already holds the new
        // left offset, which the background, drop scroll and horizontal divider copy and the
        // target scroll takes as its width.
        FundoPanelRT.offsetMin = new Vector2(panelVerRT.offsetMin.x, FundoPanelRT.offsetMin.y);
        TargetScrollRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, panelVerRT.offsetMin.x);
        DropScrollRT.offsetMin = new Vector2(panelVerRT.offsetMin.x, DropScrollRT.offsetMin.y);
        panelHorRT.offsetMin = new Vector2(panelVerRT.offsetMin.x, panelHorRT.offsetMin.y);
        // Executar's left offset is half of what is left of the target scroll's right offset after
        // the button width, e.g. 400 and 100 give 150.
        ExecutarRT.offsetMin = new Vector2((TargetScrollRT.offsetMax.x - ExecutarRT.rect.width)/2, ExecutarRT.offsetMin.y);

    }
    void movimentaHorizontal(Vector3 rayPoint, Vector2 tamanhoTelaAtual) {
        // Mirrors the left limit in movimentaVertical, using the default drop scroll height; the
        // top limit is a quarter of the screen height.
        float limiteBaixo = - 1 * (tamanhoTelaAtual.y/2 - alturaDropsPadrao * canvas.localScale.y);

        if(rayPoint.y < limiteBaixo) {
            rayPoint = new Vector3(rayPoint.x, limiteBaixo, rayPoint.z);
        
        }else if (rayPoint.y > 0.25f * tamanhoTelaAtual.y) {
            rayPoint = new Vector3(rayPoint.x, 0.25f * tamanhoTelaAtual.y, rayPoint.z);
        }

        panelHor.position = new Vector3(panelHor.position.x, rayPoint.y, canvas.position.z);
        panelAmbos.position = new Vector3(panelAmbos.position.x, rayPoint.y, canvas.position.z);
        FundoPanelRT.offsetMin = new Vector2(FundoPanelRT.offsetMin.x, panelHorRT.offsetMin.y);
        // Height is the canvas height minus (parent height - divider bottom offset), e.g. 1080 -
        // (1080 - 300) = 300.
        DropScrollRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRT.rect.height - (panelHor.parent.GetComponent<RectTransform>().rect.height - panelHorRT.offsetMin.y));                        
    }


    /**
     * Move os paineis para locais corretos de acordo com o tamanho do canvas.
     */
    void restauraPos(){

        Vector2 tamanhoTelaAtual = new Vector2(canvasRT.rect.size.x * canvas.localScale.x, canvasRT.rect.size.y * canvas.localScale.y);
        float limiteEsq = - 1 * (tamanhoTelaAtual.x/2 - larguraTargetPadrao * canvas.localScale.x);
        // For a positive height, -(H - a) is always below movimentaHorizontal's limit of -(H/2 -
        // a), so the clamp there replaces it and the divider lands on that limit.
        float limiteBaixo = - 1 * (tamanhoTelaAtual.y - alturaDropsPadrao * canvas.localScale.y);
        
        movimentaVertical(new Vector3(limiteEsq, panelVer.position.y, panelVer.position.z), tamanhoTelaAtual);
        movimentaHorizontal(new Vector3(panelHor.position.x, limiteBaixo, panelHor.position.z), tamanhoTelaAtual);
        
    }

    public void verificaLayoutInvalidoECorrige(){

        // Returns when Start has not yet cached the canvas.
        if(!canvas) {
            return;
        }
     
        Vector2 tamanhoTelaAtual = canvasRT.rect.size;
        // The 0.26 factor is just above the 0.25 drag clamp, so only positions that dragging
        // cannot reach trigger a restore.
        if(panelHor.position.y > (0.26f * tamanhoTelaAtual.y * canvas.localScale.y) || panelVer.position.x > (0.26f * tamanhoTelaAtual.x * canvas.localScale.x)){
            Debug.Log("Restaurando layout!");
           StartCoroutine(restauraPosNoProximoFrame());
        }

    }

    IEnumerator restauraPosNoProximoFrame(){
        // Waits one frame, then calls restauraPos.
        yield return 0;
        restauraPos();
    }

}
