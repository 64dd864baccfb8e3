/*
 * Shows at most one speech balloon, chosen by a 1-based level number.
 */
using UnityEngine;

// classe responsavel por exibir o balao de fala da fase
public class ControlaBalao : MonoBehaviour
{

    public GameObject[] baloes;

    public void mostrarBalao(int num){

        desativarTodosBaloes();
        // num is 1-based: level 1 shows baloes[0].
        baloes[num-1].SetActive(true);
    }

    public void desativarTodosBaloes(){
        for(int i = 0;i<baloes.Length;i++){
            baloes[i].SetActive(false);
        }
    }

}
