using System.IO;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time, each from a fresh scene and its own PlayerPrefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example as a player does and looks at what the player would see.
public abstract class Jogo
{
    protected static void abrir(int faseSalva = 0){
        Engine.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        if (faseSalva > 0)
            PlayerPrefs.SetInt(GameManager.FASE_SALVA, faseSalva);
        Exemplo.iniciar(PlayerPrefs.path);
    }

    // Continuar on the title, then the frame after which input is let in.
    protected static void abrirFase(int fase){
        abrir(fase);
        cmd("clicar Continuar");
        Engine.Frame();
    }

    // Iniciar and the opening scroll: level 1 with "Musica Collapse" kept.
    protected static void novoJogo(){
        abrir();
        cmd("clicar Iniciar");
        cmd("clicar Seguir");
        Engine.Frame();
    }

    protected static void cmd(string linha) => Exemplo.executar(linha);

    // Pointer down and up on the object, with no frame after.
    protected static void clicar(string nome) => Exemplo.clicar(nome);

    protected static Transform t(string nome) => GameObject.Find(nome).transform;
    protected static bool ativo(string nome) => GameObject.Find(nome) != null;
    protected static T de<T>(string nome) => GameObject.Find(nome).GetComponent<T>();
    protected static Animator maquina => de<Animator>("Fundo");

    // The object's rect on screen.
    protected static Rect naTela(string nome){
        Vector3[] c = Exemplo.cantos(de<RectTransform>(nome));
        return new Rect(c[0].x, c[0].y, c[2].x - c[0].x, c[2].y - c[0].y);
    }
}
