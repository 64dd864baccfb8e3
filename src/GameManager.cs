/*
 * Runs the level loop. It loads each level's targets and blocks from Resources into two scroll
 * views, saves the level number in PlayerPrefs, and drives the machine animator and the speech
 * balloons. The answer check is split in two: corrigir stores the result and exibirFeedBack reads
 * it, so they must run in that order. A correct answer leads through chamaAnimacaoFinalDaFase to
 * the end animation and then to the next level. Solution browsing puts a solution prefab at child
 * index 0 of each scroll content while the level's own content stays hidden, and gabaritoAtual
 * tracks which solution is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the last level reached; it is deleted when level 8 is requested.
    /// </summary>
    public const string FASE_SALVA = "fase_salva";



    public bool modoDebug = true;

    //pega os scrollviews
    public GameObject scrollViewTarget;
    public GameObject scrollViewDrops;

    public GameObject botaoExecutar;
    public GameObject correcao;
    public Animator maquina;
    /// <summary>
    /// Level whose solution is on screen; it equals faseAtual when no solution is shown.
    /// </summary>
    public int gabaritoAtual;
    public int faseAtual = 1;
    public ControlaBalao baloes;
    /// <summary>
    /// Active while the first level loads and during the end animation, to block input.
    /// </summary>
    public GameObject bloqueiaEntrada;
    public GameObject comoJogar;
    
    public FeedbackPositivo feedBackPositivo;
    public GameObject feedBackNegativo;
    public GameObject feedBackNegativoFase5;

    public GameObject dropsPref;
    public GameObject dropTargetsPref;
    public GameObject dropsGabPref;
    public GameObject dropTargetsGabPref;
    public Button botaoRetornar;
    public Button botaoAvancar;
    public Button botaoVenceFase_debug;

    public AudioSource musicas;
    public AudioClip musica;
    /// <summary>
    /// Music object kept across scene loads; while it exists, levels do not change the music clip.
    /// </summary>
    public GameObject musicaCollapse;

    /// <summary>
    /// Result of the last corrigir call, read by exibirFeedBack.
    /// </summary>
    bool correto;

    public GameObject explosaoPequena;
    public GameObject explosaoGrande;



    void Start()
    {
        bloqueiaEntrada.SetActive(true);

        if(!modoDebug){
            botaoVenceFase_debug.gameObject.SetActive(false);
        }
        
        if(PlayerPrefs.HasKey(FASE_SALVA)){
            faseAtual = PlayerPrefs.GetInt(FASE_SALVA);
            Debug.Log("Foi encontrado um salvo: fase "+faseAtual);
        }else{
            Debug.Log("Não foi encontrado um salvo. Criando um.");
            faseAtual = 1;
            PlayerPrefs.SetInt(FASE_SALVA, faseAtual);
        }


        musicaCollapse = GameObject.Find("Musica Collapse");//acha a musica collapse para nao trocar
        if(musicaCollapse){
            DontDestroyOnLoad(musicaCollapse);
        }
        


        carregarFase(faseAtual);

        // Input stays blocked until one frame after the first level is built.
        StartCoroutine(liberaEntradaAposUmFrame());

    }

    IEnumerator liberaEntradaAposUmFrame(){
        yield return 0;
        bloqueiaEntrada.SetActive(false);
    }

    public void carregarNovoJogo(){
        SceneManager.LoadScene("Fases", LoadSceneMode.Single);

        carregarFase(1);
    }

    public void descarregarFase(){

        // carregarFase sets faseAtual before calling this, so loading any level other than 1
        // destroys the kept music.
        if(faseAtual!=1)
            DestroyImmediate(musicaCollapse);

        // Only the targets content is checked, because both contents are always filled together.
        // DestroyImmediate lets the new prefabs become child 0 within the same call.
        if (scrollViewTarget.GetComponent<ScrollRect>().content.childCount > 0){
            DestroyImmediate(scrollViewTarget.GetComponent<ScrollRect>().content.GetChild(0).gameObject);
            DestroyImmediate(scrollViewDrops.GetComponent<ScrollRect>().content.GetChild(0).gameObject);
        }
    }

    public void carregarFase(int num){

        // 8 is one past the last level: the save is cleared and the closing scene loads instead.
        if(num==8){
            PlayerPrefs.DeleteKey(FASE_SALVA);
            SceneManager.LoadScene("Pergaminho Encerramento");
            return;
        }
            

        feedBackPositivo.gameObject.SetActive(false);

        faseAtual = num;
        gabaritoAtual = num;



        descarregarFase();

        PlayerPrefs.SetInt(FASE_SALVA, faseAtual);

        // Paths are per level, for example Prefabs/Fase 3/DropTargets; getNomeMusica maps levels 1
        // to 7 to clip names under Sons.
        dropTargetsPref = Resources.Load("Prefabs/Fase " + num + "/DropTargets") as GameObject;
        dropsPref = Resources.Load("Prefabs/Fase " + num + "/Drops") as GameObject;
        musica = Resources.Load("Sons/"+getNomeMusica(num)) as AudioClip;


        if(!musicaCollapse){
            musicas.clip = musica;
            musicas.Play();
        }
            

        Instantiate(dropTargetsPref, scrollViewTarget.GetComponent<ScrollRect>().content.transform, false);
        Instantiate(dropsPref, scrollViewDrops.GetComponent<ScrollRect>().content.transform, false);



        // (0,1) scrolls both views to the top-left.
        scrollViewTarget.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);
        scrollViewDrops.GetComponent<ScrollRect>().normalizedPosition = new Vector2(0, 1);

        // Fits at once, instead of waiting up to 100 frames for the FitToChildSize loop.
        scrollViewTarget.GetComponent<FitToChildSize>().fit();

        botaoExecutar.GetComponent<Button>().interactable = true;
        botaoAvancar.interactable = false;

        
        if(faseAtual==1)
            botaoRetornar.interactable = false;
        else
            botaoRetornar.interactable = true;

        maquina.SetInteger ("Fase", num);
        maquina.SetBool ("Resolvido", false);
        

        baloes.mostrarBalao (num);
    }
    
    public void corrigir(){

        correto = correcao.GetComponent<Correcao>().corrigirFase (faseAtual);


    }

    public void exibirFeedBack(){
        if(correto){
            
            musicas.Stop();
            DestroyImmediate(musicaCollapse);
            feedBackPositivo.gameObject.SetActive(true);
            feedBackPositivo.exibirMensagem(faseAtual);

        }else{

            if(faseAtual==5)
                feedBackNegativoFase5.SetActive(true);
            else
                feedBackNegativo.SetActive(true);

        }
    }

    public void tirarFeedBackNegativo(){
        feedBackNegativo.SetActive(false);
        feedBackNegativoFase5.SetActive(false);
    }

    public void atualizaFase()
    {
        Debug.Log("Atualiza a Fase");
        carregarFase(faseAtual);
    }
    
    public void irProximaFase(){

        if(faseAtual<8){
            // faseAtual is incremented before loading: from 7 it becomes 8, and carregarFase opens
            // the closing scene.
            carregarFase(faseAtual+=1);
            
        }
    }

    public void irAnteriorFase(){
        if(faseAtual>1){
            carregarFase(faseAtual-=1);
        }
    }

    string getNomeMusica(int i){
        switch(i){
            case 1: return "Collapse";
            
            case 2: return "Legend";
            
            case 3: return "Underpass";
                
            case 4: return "Plot";
                
            case 5: return "Moonlight";
            
            case 6: return "Plain";
            
            case 7: return "Factory";
                
            
        }
        return string.Empty;
        
    }

    public void carregarGabarito(int num){
        botaoVenceFase_debug.interactable = false;
        botaoExecutar.GetComponent<Button>().interactable = false;

        maquina.SetInteger ("Fase", num);
        maquina.SetBool ("Resolvido", true);
        baloes.mostrarBalao (num);
        

        // More than one child means a solution already sits at index 0 above the hidden level, so
        // it is replaced. Otherwise the level is the only child and is hidden.
        if (scrollViewTarget.GetComponent<ScrollRect>().content.childCount > 1){
            DestroyImmediate(scrollViewTarget.GetComponent<ScrollRect>().content.GetChild(0).gameObject);
            DestroyImmediate(scrollViewDrops.GetComponent<ScrollRect>().content.GetChild(0).gameObject);
        }else{
            scrollViewTarget.GetComponent<ScrollRect>().content.GetChild(0).gameObject.SetActive(false);
            scrollViewDrops.GetComponent<ScrollRect>().content.GetChild(0).gameObject.SetActive(false);
        }
            


        dropTargetsGabPref = Resources.Load("Prefabs/Gabaritos/Fase " + num + "/DropTargets") as GameObject;
        dropsGabPref = Resources.Load("Prefabs/Gabaritos/Fase " + num + "/Drops") as GameObject;

        // Index 0 places the solution before the hidden level, which sairDoGabarito relies on.
        Instantiate(dropTargetsGabPref, scrollViewTarget.GetComponent<ScrollRect>().content.transform, false).transform.SetSiblingIndex(0);
        Instantiate(dropsGabPref, scrollViewDrops.GetComponent<ScrollRect>().content.transform, false).transform.SetSiblingIndex(0);
                      
        scrollViewTarget.GetComponent<FitToChildSize>().fit();
    }

    public void sairDoGabarito(){
        botaoVenceFase_debug.interactable = true;
        botaoExecutar.GetComponent<Button>().interactable = true;
        botaoAvancar.interactable = false;
        maquina.SetInteger ("Fase", faseAtual);
        maquina.SetBool ("Resolvido", false);
        baloes.mostrarBalao (faseAtual);

        //checa se tem mais de um target (no caso dos gabaritos pular eh por padrao um target a mais, como o ultimo resolvido)
        if(scrollViewTarget.GetComponent<ScrollRect>().content.childCount > 1){
            DestroyImmediate(scrollViewTarget.GetComponent<ScrollRect>().content.GetChild(0).gameObject);
            DestroyImmediate(scrollViewDrops.GetComponent<ScrollRect>().content.GetChild(0).gameObject);

            // After the solution is destroyed, the level content is child 0 again and is shown.
            scrollViewTarget.GetComponent<ScrollRect>().content.GetChild(0).gameObject.SetActive(true);
            scrollViewDrops.GetComponent<ScrollRect>().content.GetChild(0).gameObject.SetActive(true);

            scrollViewTarget.GetComponent<FitToChildSize>().fit();
        }
    }

    public void chamaAnimacaoFinalDaFase(){
        feedBackPositivo.gameObject.SetActive(false);
        StartCoroutine(animarFinalDaFase()); 
    }

    public IEnumerator animarFinalDaFase(){

        bloqueiaEntrada.SetActive(true);

        baloes.desativarTodosBaloes();

        // Timing: 1 s, then 1.8 s of the small explosion, and on level 7 another 3.5 s of the big
        // one, about 6.3 s in all before the next level loads.
        yield return new WaitForSeconds(1);

        explosaoPequena.SetActive(true);

        maquina.SetInteger ("Fase", faseAtual);
        maquina.SetBool ("Resolvido", true);

        yield return new WaitForSeconds(1.8f);

        explosaoPequena.SetActive(false);

        if(faseAtual==7){
            
            explosaoGrande.SetActive(true);

            // Fase 8 only selects the final machine animation; carregarFase treats 8 as the end of
            // the game.
            maquina.SetInteger ("Fase", 8);
            maquina.SetBool ("Resolvido", true);
           
            yield return new WaitForSeconds(3.5f);


            explosaoGrande.SetActive(false);

        }

        bloqueiaEntrada.SetActive(false);

        irProximaFase();
    }

    public void acaoProximo(){
        // Example on level 3 after two presses of acaoAnterior: gabaritoAtual goes from 1 to 2 and
        // solution 2 loads. One more press reaches 3, which equals faseAtual, so browsing ends.
        gabaritoAtual++;
        botaoRetornar.interactable = true;

        if(gabaritoAtual==faseAtual){
            sairDoGabarito();
        }else{
            carregarGabarito(gabaritoAtual);
        }

        
    }

    public void acaoAnterior(){
        gabaritoAtual--;
        

        // Solution 1 is the first one, so going back is disabled there.
        if(gabaritoAtual == 1)
            botaoRetornar.interactable = false;

        if(gabaritoAtual != faseAtual){
            carregarGabarito(gabaritoAtual);
            botaoAvancar.interactable = true;
        }

    }

    // DEBUG
    public void venceFaseAtual(){
        // Skips Correcao and shows the success feedback directly.
        correto = true;
        exibirFeedBack();
    }


    public void mostrarComoJogar(){
        comoJogar.SetActive(true);
    }

    public void removerComoJogar(){
        comoJogar.SetActive(false);
    }


}
