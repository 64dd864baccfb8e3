/*
 * Checks a level's slots against its answer key, the solved prefab under Prefabs/Gabaritos, whose
 * slots hold the right block at child index 1 (an empty slot has 2 children). A slot is right when
 * its block has the key's block name, or both are empty; each wrong slot's Correcao image is shown.
 */
using UnityEngine;
using UnityEngine.UI;

// classe responsavel por corrigir a fase comparando cada target com o gabarito
public class Correcao : MonoBehaviour
{

    public bool corrigirFase(int fase){
        Transform gabarito = (Resources.Load("Prefabs/Gabaritos/Fase " + fase + "/DropTargets") as GameObject).transform;
        Transform dropTargets = GameObject.Find("DropTargets(Clone)").transform;
        bool correto = true;

        for(int i = 0;i<dropTargets.childCount;i++){
            Transform target = dropTargets.GetChild(i);
            Transform drop = target.GetComponent<EstadoDropTargetPanel>().dropSlot;
            Transform targetGabarito = gabarito.GetChild(i);

            string nomeDrop = drop != null ? drop.name : null;
            string nomeGabarito = targetGabarito.childCount > 2 ? targetGabarito.GetChild(1).name : null;

            if(nomeDrop != nomeGabarito){
                target.Find("Correcao").GetComponent<Image>().enabled = true;
                correto = false;
            }
        }

        return correto;
    }

}
