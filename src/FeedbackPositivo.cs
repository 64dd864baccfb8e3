/*
 * Shows exactly one success message, chosen by a 1-based level number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// classe responsavel por exibir a mensagem de feedback positivo da fase
public class FeedbackPositivo : MonoBehaviour
{

    public GameObject[] mensagens;
    // Start is called before the first frame update
    void Start()
    {
  
    }
   
    public void exibirMensagem(int num){

        for(int i = 0;i<mensagens.Length;i++){
            mensagens[i].SetActive(false);
        }
        // num is 1-based: level 1 shows mensagens[0].
        mensagens[num-1].SetActive(true);
    }

}
