/*
 * The start: opens "Tela Inicial" and turns the commands typed on standard input, one a line,
 * into pointer events, waits and scene events, running one frame after each:
 *   clicar OBJ | arrastar OBJ DESTINO (an object, or x y on screen) | passar OBJ | esperar SEGUNDOS
 *   enviar OBJ METODO [NUMERO] | janela LARGURA ALTURA | tela [OBJ] | sair
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Exemplo
{
    public static void Main(){
        iniciar(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
        for (string linha; (linha = Console.ReadLine()) != null && linha.Trim() != "sair";)
            executar(linha);
    }

    public static void iniciar(string arquivoPrefs){
        PlayerPrefs.path = arquivoPrefs;
        Cenas.registrar();
        SceneManager.LoadScene("Tela Inicial");
        Engine.Frame();
    }

    public static void executar(string linha){
        string[] a = Regex.Matches(linha, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (a.Length == 0)
            return;
        try {
            switch (a[0]){
                case "clicar":
                    clicar(a[1]);
                    break;
                case "arrastar":
                    arrastar(centro(a[1]), a.Length > 3 ? new Vector2(numero(a[2]), numero(a[3])) : centro(a[2]));
                    break;
                case "passar":
                    Engine.PointerMove(centro(a[1]));
                    break;
                case "esperar":
                    Engine.Wait(numero(a[1]));
                    break;
                case "enviar":
                    MonoBehaviour script = achar(a[1]).GetComponent<MonoBehaviour>() ?? throw new ArgumentException(a[1] + " não tem script");
                    var metodo = script.GetType().GetMethod(a[2]) ?? throw new ArgumentException("Método não encontrado: " + a[2]);
                    metodo.Invoke(script, a.Length > 3 ? new object[] { (int)numero(a[3]) } : null);
                    break;
                case "janela":
                    Screen.width = (int)numero(a[1]);
                    Screen.height = (int)numero(a[2]);
                    ((RectTransform)achar("Canvas").transform).sizeDelta = new Vector2(Screen.width, Screen.height);
                    foreach (Redimensiona redimensiona in Engine.Scene<Redimensiona>().ToList())
                        redimensiona.verificaLayoutInvalidoECorrige();
                    break;
                case "tela":
                    Console.WriteLine(Engine.sceneName);
                    foreach (Transform raiz in a.Length > 1 ? new[] { achar(a[1]).transform } : Engine.Scene<Transform>().Where(t => t.parent == null).ToArray())
                        mostrar(raiz, "");
                    break;
                default:
                    Console.WriteLine("Comando desconhecido: " + a[0]);
                    return;
            }
        } catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) {
            Console.WriteLine(e is IndexOutOfRangeException ? "Faltam argumentos: " + linha : e.Message);
            return;
        }
        Engine.Frame();
    }

    // Pointer down and up on the object's centre, with no frame between.
    public static void clicar(string nome){
        Vector2 ponto = centro(nome);
        Engine.PointerDown(ponto);
        Engine.PointerUp(ponto);
    }

    // Down on the object, a frame, the pointer moved there in four steps with a frame after each, up.
    static void arrastar(Vector2 de, Vector2 para){
        Engine.PointerDown(de);
        Engine.Frame();
        for (int i = 1; i <= 4; i++){
            Engine.PointerMove(Vector2.Lerp(de, para, i / 4f));
            Engine.Frame();
        }
        Engine.PointerUp(para);
    }

    static float numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);

    static GameObject achar(string nome) => GameObject.Find(nome) ?? throw new ArgumentException("Objeto não encontrado: " + nome);

    // Screen point of the object's centre: the canvas covers the screen, centred on the origin.
    public static Vector2 centro(string nome){
        Vector3[] c = cantos(achar(nome).GetComponent<RectTransform>() ?? throw new ArgumentException(nome + " não está na tela"));
        return new Vector2((c[0].x + c[2].x) / 2, (c[0].y + c[2].y) / 2);
    }

    // World corners moved to screen coordinates.
    public static Vector3[] cantos(RectTransform rt){
        var c = new Vector3[4];
        rt.GetWorldCorners(c);
        Vector3 meiaTela = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return c.Select(v => v + meiaTela).ToArray();
    }

    // One active object a line, with what can be seen of it, then its children indented.
    static void mostrar(Transform t, string recuo){
        if (!t.gameObject.activeSelf)
            return;
        var linha = new StringBuilder(recuo + t.name);
        if (t is RectTransform rt){
            Vector3[] c = cantos(rt);
            linha.Append(string.Format(CultureInfo.InvariantCulture, " [{0:0},{1:0} {2:0}x{3:0}]", c[0].x, c[0].y, c[2].x - c[0].x, c[2].y - c[0].y));
        }
        Image imagem = t.GetComponent<Image>();
        if (imagem && !imagem.enabled)
            linha.Append(" imagem oculta");
        else if (imagem && imagem.color != Color.white)
            linha.Append($" cor({imagem.color.r * 255:0},{imagem.color.g * 255:0},{imagem.color.b * 255:0})");
        Button botao = t.GetComponent<Button>();
        if (botao && !botao.interactable)
            linha.Append(" desabilitado");
        AudioSource som = t.GetComponent<AudioSource>();
        if (som && som.isPlaying)
            linha.Append(" tocando " + som.clip?.name);
        Animator animator = t.GetComponent<Animator>();
        if (animator)
            linha.Append($" Fase={animator.GetInteger("Fase")} Resolvido={animator.GetBool("Resolvido")}");
        Console.WriteLine(linha);
        for (int i = 0; i < t.childCount; i++)
            mostrar(t.GetChild(i), recuo + "  ");
    }
}
