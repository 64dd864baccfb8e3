/*
 * Keeps a scroll view's content at least as large as the scroll view's own rect. It resizes the
 * content from the size of its first child every 100 frames for as long as the object lives, and
 * also on demand through fit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// processa o tamanho do conteudo(content) dos scroll views para que eles se encaixem no tamanho de seu viewport
public class FitToChildSize : MonoBehaviour
{

    void Start(){
        StartCoroutine(fitRoutine());
          
    }

    public void fit(){
        Vector2 contentSize = GetComponent<ScrollRect>().content.GetChild(0).GetComponent<RectTransform>().rect.size;
        Vector2 viewportSize = GetComponent<RectTransform>().rect.size;
        // Each axis takes the larger of the two sizes: a child of 800x200 in a 600x400 rect gives
        // content of 800x400.
        GetComponent<ScrollRect>().content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(contentSize.x, viewportSize.x));
        GetComponent<ScrollRect>().content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(contentSize.y, viewportSize.y));
    }

    private IEnumerator fitRoutine() {
   
        while (true) {
            // an extra sync point to ensure layout done.
            // note: might take more frame(s) if there are more
            // layout chain(s) triggered, so yields a bit more
            int frameCount = 100;
            while (frameCount>0) {//esse tempo eh util pra caso as fases demorem pra carregar ou ao sair do gabarito volta para o tamanho original que era do drops(resolvidos
                yield return 0;
                --frameCount;
            }

            fit();          
        }
    }
}
