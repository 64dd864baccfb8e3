/*
 * Drives the title screen. Start shows the continue button when a saved phase key exists. The menu
 * actions start a fresh game, continue a saved one, or wipe saved data, clearing PlayerPrefs where
 * needed and loading the matching scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TelaInicial : MonoBehaviour
{
    public GameObject continuar;
    public GameObject heroiEvoluido;
    public GameObject mensagemLegal;
    public GameObject[] botoes;
    public GameObject carregando;

    // Start is called before the first frame update
    void Start()
    {

        if (PlayerPrefs.HasKey(GameManager.FASE_SALVA))
        {
            continuar.SetActive(true);
        }

        GameObject venceu = GameObject.Find("Venceu");

        // If an object named Venceu is still in the scene, the evolved hero is shown; destroying
        // the object stops a later Find from seeing it again.
        if (venceu)
        {
            heroiEvoluido.SetActive(true);

            Destroy(venceu);
        }

    }

    public void Iniciar()
    {
        // Clears all saved progress before a new game, so the continue button stays hidden next
        // time.
        PlayerPrefs.DeleteAll();
        exibirLoading();
        SceneManager.LoadScene("Pergaminho Abertura");
    }

    public void Continuar()
    {
        exibirLoading();
        SceneManager.LoadScene("Fases");
    }

    public void ApagarDados()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("Tela Inicial");
    }

    public void mostrarMensagemLegal() {
        mensagemLegal.SetActive(true);
    }

    public void esconderMensagemLegal(){
        mensagemLegal.SetActive(false);
    }

    /// <summary>
    /// Hides every menu button and shows the loading indicator before the scene loads.
    /// </summary>
    public void exibirLoading(){
        for(int i = 0; i < botoes.Length; i++){
            botoes[i].SetActive(false);
        }
        carregando.SetActive(true);
    }


}
