using UnityEngine;

public interface ICorrecao {

    //Parametro eh o TARGET que errou.
    int corrigir(int targetErrado);
}
