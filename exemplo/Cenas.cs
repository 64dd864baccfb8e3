/*
 * The engine's part of the scenes: builds "Tela Inicial", "Pergaminho Abertura", "Fases" and
 * "Pergaminho Encerramento" in code, with just the objects the scripts look up or are handed, and
 * registers the placeholder level prefabs and blank music clips. Nothing here is the game's art.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each builder runs when Engine.Frame finds its scene pending, after the roots not marked kept are
/// gone. Every object is made through ui and caixa, so the layouts below are anchors, offsets and
/// sizes rather than fixed screen positions.
/// </summary>
public static class Cenas
{
    // Default layout: target column on the left, drops at the bottom right, Fundo above them.
    public const float LARGURA_TARGET = 300;
    /// <summary>
    /// Besides the drops strip's height, this value places Painel Fundo's bottom edge, the
    /// horizontal divider and Panel Ambos, so all of them move together when it changes.
    /// </summary>
    public const float ALTURA_DROPS = 200;

    static readonly Vector2 meio = new Vector2(0.5f, 0.5f);
    static readonly Vector2 topoEsquerda = new Vector2(0, 1);
    /// <summary>
    /// Indexed by level minus one, so the seven names serve levels 1 to 7 and the loop in registrar
    /// must not go past seven.
    /// </summary>
    static readonly string[] musicas = { "Collapse", "Legend", "Underpass", "Plot", "Moonlight", "Plain", "Factory" };

    public static void registrar(){
        Engine.scenes["Tela Inicial"] = telaInicial;
        Engine.scenes["Pergaminho Abertura"] = pergaminhoAbertura;
        Engine.scenes["Fases"] = fases;
        Engine.scenes["Pergaminho Encerramento"] = pergaminhoEncerramento;
        // Sons/Collapse is among the assets added below, as level 1's clip, so finding it means
        // they were already added; a second call then only registers the scene builders again.
        if (Resources.Load("Sons/Collapse") != null)
            return;
        for (int fase = 1; fase <= 7; fase++){
            // Each level gets a playable pair of prefabs and a solved pair under Gabaritos, which
            // Correcao loads as the answer key.
            Resources.Add("Prefabs/Fase " + fase + "/DropTargets", alvos(fase, false));
            Resources.Add("Prefabs/Fase " + fase + "/Drops", blocos(fase, false));
            Resources.Add("Prefabs/Gabaritos/Fase " + fase + "/DropTargets", alvos(fase, true));
            Resources.Add("Prefabs/Gabaritos/Fase " + fase + "/Drops", blocos(fase, true));
            Resources.Add("Sons/" + musicas[fase - 1], new AudioClip(musicas[fase - 1]));
        }
    }

    public static void telaInicial(){
        TelaInicial tela = ui("TelaInicial", novoCanvas(), typeof(TelaInicial)).GetComponent<TelaInicial>();
        tela.botoes = new[] {
            botao("Iniciar", tela.transform, meio, 0, 120, tela.Iniciar),
            botao("Continuar", tela.transform, meio, 0, 50, tela.Continuar),
            botao("Apagar Dados", tela.transform, meio, 0, -20, tela.ApagarDados),
            botao("Mensagem Legal", tela.transform, meio, 0, -90, tela.mostrarMensagemLegal)
        };
        // The Continuar button is the same object as botoes[1] and starts hidden.
        tela.continuar = tela.botoes[1];
        tela.continuar.SetActive(false);
        tela.mensagemLegal = painel("Painel Mensagem Legal", tela.transform);
        botao("Fechar Mensagem Legal", tela.mensagemLegal.transform, meio, 0, -200, tela.esconderMensagemLegal);
        tela.heroiEvoluido = oculto(caixa("Heroi Evoluido", tela.transform, meio, -400, 0, 200, 300, typeof(Image)));
        tela.carregando = oculto(caixa("Carregando", tela.transform, meio, 0, -250, 300, 50, typeof(Image)));
    }

    public static void pergaminhoAbertura(){
        GameObject musica = new GameObject("Musica Collapse", typeof(AudioSource));
        musica.GetComponent<AudioSource>().clip = Resources.Load("Sons/Collapse") as AudioClip;
        musica.GetComponent<AudioSource>().Play();
        // Once kept, the music object outlives the switch to Fases, since Engine.Frame destroys
        // only the roots not marked kept.
        UnityEngine.Object.DontDestroyOnLoad(musica);
        botao("Seguir", novoCanvas(), meio, 0, -250, () => SceneManager.LoadScene("Fases"));
    }

    public static void pergaminhoEncerramento(){
        // An empty object marked kept, so it is still present after Tela Inicial is built.
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("Venceu"));
        botao("Seguir", novoCanvas(), meio, 0, -250, () => SceneManager.LoadScene("Tela Inicial"));
    }

    public static void fases(){
        // The AudioSource added alongside GameManager is the one handed over later as gm.musicas.
        GameManager gm = new GameObject("GameManager", typeof(GameManager), typeof(AudioSource)).GetComponent<GameManager>();
        new GameObject("Main Camera", typeof(Camera)).transform.localPosition = new Vector3(0, 0, -10);
        RectTransform canvas = novoCanvas();

        RectTransform fundo = ui("Fundo", canvas, typeof(Animator));
        // offsetMin (300, 200) on a stretched rect with its pivot at the centre gives sizeDelta
        // (-300, -200) and anchoredPosition (150, 100). Painel Fundo then covers everything right
        // of the target column and above the drops strip.
        ui("Painel Fundo", fundo, typeof(Image)).offsetMin = new Vector2(LARGURA_TARGET, ALTURA_DROPS);
        RectTransform alvos = rolagem("Scroll View Target", canvas);
        // Anchors on the left edge over the full height, with the pivot on that edge and a width
        // of 300, make a 300-wide column flush left.
        alvos.anchorMax = new Vector2(0, 1);
        alvos.pivot = new Vector2(0, 0.5f);
        alvos.sizeDelta = new Vector2(LARGURA_TARGET, 0);
        RectTransform drops = rolagem("Scroll View Drops", canvas);
        // The strip starts full width and 200 high along the bottom. offsetMin (300, 0) then gives
        // sizeDelta (-300, 200) and anchoredPosition (150, 0), so the strip begins where the
        // target column ends.
        drops.anchorMax = new Vector2(1, 0);
        drops.pivot = new Vector2(0.5f, 0);
        drops.sizeDelta = new Vector2(0, ALTURA_DROPS);
        drops.offsetMin = new Vector2(LARGURA_TARGET, 0);

        // Executar spans the bottom of the target column, 10 in from each side.
        GameObject executar = botao("Executar", alvos, Vector2.zero, 0, 50, gm.corrigir, gm.exibirFeedBack);
        ((RectTransform)executar.transform).anchorMax = new Vector2(1, 0);
        ((RectTransform)executar.transform).sizeDelta = new Vector2(-20, 50);
        Vector2 topoDireita = Vector2.one;
        // All four buttons are anchored at the top-right corner and are 160 wide with centres 180
        // apart. That leaves 20 between them and 20 to the right edge: the last centre is at -100,
        // so its right edge is at -20.
        gm.botaoRetornar = botao("Retornar", canvas, topoDireita, -640, -40, gm.acaoAnterior).GetComponent<Button>();
        gm.botaoAvancar = botao("Avancar", canvas, topoDireita, -460, -40, gm.acaoProximo).GetComponent<Button>();
        gm.botaoVenceFase_debug = botao("Vence Fase", canvas, topoDireita, -280, -40, gm.venceFaseAtual).GetComponent<Button>();
        botao("Como Jogar", canvas, topoDireita, -100, -40, gm.mostrarComoJogar);

        Redimensiona redimensiona = ui("Divisorias", canvas, typeof(Redimensiona)).GetComponent<Redimensiona>();
        // The vertical bar is 8 wide and pivoted on its left edge, so it starts at x 300, the
        // target column's right edge.
        RectTransform vertical = ui("Panel Vertical", redimensiona.transform, typeof(Image));
        vertical.anchorMax = new Vector2(0, 1);
        vertical.pivot = new Vector2(0, 0.5f);
        vertical.sizeDelta = new Vector2(8, 0);
        vertical.anchoredPosition = new Vector2(LARGURA_TARGET, 0);
        RectTransform horizontal = ui("Panel Horizontal", redimensiona.transform, typeof(Image));
        horizontal.anchorMax = new Vector2(1, 0);
        horizontal.pivot = new Vector2(0.5f, 0);
        horizontal.sizeDelta = new Vector2(0, 8);
        horizontal.anchoredPosition = new Vector2(0, ALTURA_DROPS);
        // With pivot y 0 the current offsetMin is (0, 200), so setting (300, 200) changes only x.
        // sizeDelta becomes (-300, 8) and anchoredPosition (150, 200), giving a bar from x 300
        // rightward whose bottom sits at y 200.
        horizontal.offsetMin = new Vector2(LARGURA_TARGET, ALTURA_DROPS);
        // Centred at (304, 204) from the bottom-left, this 16 by 16 square lies over the crossing
        // of the vertical bar (x 300 to 308) and the horizontal bar (y 200 to 208).
        caixa("Panel Ambos", redimensiona.transform, Vector2.zero, LARGURA_TARGET + 4, ALTURA_DROPS + 4, 16, 16, typeof(Image));
        redimensiona.Fundo = fundo;
        redimensiona.DropScroll = drops;
        redimensiona.TargetScroll = alvos;
        redimensiona.Executar = executar.transform;

        gm.baloes = ui("Baloes", canvas, typeof(ControlaBalao)).GetComponent<ControlaBalao>();
        // Seven balloons, one per level: ControlaBalao.mostrarBalao takes a 1-based number, so
        // level 7 shows baloes[6].
        gm.baloes.baloes = serie("Balao", gm.baloes.transform);
        gm.feedBackPositivo = painel("Feedback Positivo", canvas, typeof(FeedbackPositivo)).GetComponent<FeedbackPositivo>();
        gm.feedBackPositivo.mensagens = serie("Mensagem", gm.feedBackPositivo.transform);
        // This button is a child of the positive-feedback panel, so it is hidden and shown with
        // that panel.
        botao("Proxima Fase", gm.feedBackPositivo.transform, meio, 0, -150, gm.chamaAnimacaoFinalDaFase);
        gm.feedBackNegativo = painel("Feedback Negativo", canvas);
        botao("Tentar Novamente", gm.feedBackNegativo.transform, meio, 0, -150, gm.tirarFeedBackNegativo);
        gm.feedBackNegativoFase5 = painel("Feedback Negativo Fase 5", canvas);
        botao("Tentar Novamente Fase 5", gm.feedBackNegativoFase5.transform, meio, 0, -150, gm.tirarFeedBackNegativo);
        gm.comoJogar = painel("Painel Como Jogar", canvas);
        botao("Fechar Como Jogar", gm.comoJogar.transform, meio, 0, -250, gm.removerComoJogar);
        gm.explosaoPequena = oculto(caixa("Explosao Pequena", canvas, meio, 150, 100, 200, 200, typeof(Image)));
        gm.explosaoGrande = oculto(caixa("Explosao Grande", canvas, meio, 150, 100, 400, 400, typeof(Image)));
        // This panel is created after the other canvas children, so it is drawn last and is the
        // first hit the raycaster reports. That lets it cover them when shown.
        gm.bloqueiaEntrada = painel("Bloqueia Entrada", canvas);

        gm.scrollViewTarget = alvos.gameObject;
        gm.scrollViewDrops = drops.gameObject;
        gm.botaoExecutar = executar;
        gm.maquina = fundo.GetComponent<Animator>();
        gm.musicas = gm.GetComponent<AudioSource>();
        // Correcao finds the level's slots by the name "DropTargets(Clone)", the name Instantiate
        // gives the DropTargets prefab.
        gm.correcao = new GameObject("Correcao", typeof(Correcao));
        new GameObject("somLevantaBloco", typeof(AudioSource));
        new GameObject("somColocaBloco", typeof(AudioSource));
    }

    // Level N has N+1 slots whose answer is "Bloco A", "Bloco B", ...; the solved one holds the
    // right block at index 1 of each slot, snapped left in its strip.
    static GameObject alvos(int fase, bool resolvido){
        // Slots are 60 high and placed every 70, so level 3's four slots need a root of 10 + 70 ×
        // 4 = 290.
        RectTransform raiz = raizPrefab("DropTargets", 280, 10 + 70 * (fase + 1));
        for (int i = 0; i <= fase; i++){
            // Slot i is centred 140 from the left, the root's middle, and 40 + 70i down; slot 2,
            // for example, spans y -150 to -210.
            RectTransform alvo = caixa("Alvo " + (i + 1), raiz, topoEsquerda, 140, -40 - 70 * i, 260, 60, typeof(EstadoDropTargetPanel));
            // Faixa is child 0 and Correcao child 1, so an empty slot has two children. A solved
            // slot's block is moved to index 1, making three, which is what Correcao's childCount
            // > 2 test relies on.
            caixa("Faixa", alvo, meio, 0, 0, 240, 50, typeof(Image)).gameObject.tag = "target";
            RectTransform correcao = caixa("Correcao", alvo, new Vector2(0.5f, 0), 0, 3, 240, 6, typeof(Image), typeof(LayoutElement));
            // A hidden red bar; Correcao enables it on each wrong slot.
            correcao.GetComponent<Image>().enabled = false;
            correcao.GetComponent<Image>().color = new Color(1, 0, 0);
            correcao.GetComponent<LayoutElement>().preferredWidth = 240;
            // The x offset puts the block's left edge on the strip's. Block A is 80 wide and sits
            // at (80 - 240) / 2 = -80, so its left edge is at -120, like the edge of the 240-wide
            // strip. Key blocks are not draggable.
            if (resolvido)
                bloco(i, alvo, meio, (largura(i) - 240) / 2, 0, false).SetSiblingIndex(1);
        }
        return raiz.gameObject;
    }

    // The list holds the level's blocks in reverse order plus one more, in rows of five; the
    // solved list holds only that extra block.
    static GameObject blocos(int fase, bool resolvido){
        RectTransform raiz = raizPrefab("Drops", 960, 180);
        // For level 2 the playable order is 2, 1, 0, 3, that is C, B, A, D, and the solved list is
        // just D. That extra block is one no slot of this level expects, since slots take letters
        // 0 to fase.
        int[] ordem = resolvido ? new[] { fase + 1 } : Enumerable.Range(0, fase + 1).Reverse().Append(fase + 1).ToArray();
        // x is the left edge of the next block. Each block is placed by its centre at x + width /
        // 2 with 10 between blocks, and the sixth block starts a second row at y -125.
        float x = 10;
        for (int k = 0; k < ordem.Length; k++){
            if (k == 5)
                x = 10;
            // In level 2, C (100 wide) is centred at 60, B (90) at 165, A (80) at 260 and D (110)
            // at 365.
            bloco(ordem[k], raiz, topoEsquerda, x + largura(ordem[k]) / 2, k < 5 ? -45 : -125, !resolvido);
            x += largura(ordem[k]) + 10;
        }
        return raiz.gameObject;
    }

    /// <summary>
    /// Letter index 0 (A) is 80 wide and each next letter is 10 wider, so H (7) is 150.
    /// </summary>
    static float largura(int letra) => 80 + 10 * letra;

    static RectTransform bloco(int letra, Transform pai, Vector2 ancora, float x, float y, bool arrastavel){
        // Correcao reads the key's block name from this object, so the name is "Bloco" followed by
        // the letter.
        RectTransform bloco = caixa("Bloco " + (char)('A' + letra), pai, ancora, x, y, largura(letra), 50);
        Type[] tipos = { typeof(Image), typeof(LayoutElement), typeof(DragNDropPanel) };
        // Take(3) adds DragNDropPanel only to draggable blocks. The child Peca is stretched over
        // the block, and its LayoutElement's preferred width matches the block's width.
        ui("Peca", bloco, tipos.Take(arrastavel ? 3 : 2).ToArray()).GetComponent<LayoutElement>().preferredWidth = largura(letra);
        return bloco;
    }

    static RectTransform raizPrefab(string nome, float largura, float altura){
        // With no parent, the root's rect is measured from a zero-sized parent. The top-left pivot
        // makes the root's top-left corner the point from which its top-left-anchored children are
        // placed.
        RectTransform raiz = caixa(nome, null, topoEsquerda, 0, 0, largura, altura);
        raiz.pivot = topoEsquerda;
        return raiz;
    }

    static RectTransform novoCanvas(){
        RectTransform canvas = ui("Canvas", null, typeof(GraphicRaycaster));
        // Pivot and position stay at their defaults, so the canvas is centred on the world origin,
        // as the raycaster and Exemplo.centro both assume; the janela command resizes it.
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        return canvas;
    }

    // Scroll View > Viewport > Content, the content anchored at the top left.
    static RectTransform rolagem(string nome, Transform pai){
        RectTransform rolagem = ui(nome, pai, typeof(ScrollRect), typeof(FitToChildSize));
        // Content starts 0 by 0 at the Viewport's top-left, pivoted there, and is set as the
        // ScrollRect's content.
        RectTransform conteudo = caixa("Content", ui("Viewport", rolagem), topoEsquerda, 0, 0, 0, 0);
        conteudo.pivot = topoEsquerda;
        rolagem.GetComponent<ScrollRect>().content = conteudo;
        return rolagem;
    }

    /// <summary>
    /// Seven hidden 400 by 80 boxes named from 1 to 7, all at the same point 60% across and 70% up
    /// the parent.
    /// </summary>
    static GameObject[] serie(string nome, Transform pai) =>
        Enumerable.Range(1, 7).Select(i => oculto(caixa(nome + " " + i, pai, new Vector2(0.6f, 0.7f), 0, 0, 400, 80, typeof(Image)))).ToArray();

    static GameObject botao(string nome, Transform pai, Vector2 ancora, float x, float y, params Action[] acoes){
        // Every button has an Image, without which the raycaster would not hit it, and each action
        // is added to onClick in argument order.
        RectTransform botao = caixa(nome, pai, ancora, x, y, 160, 50, typeof(Image), typeof(Button));
        foreach (Action acao in acoes)
            botao.GetComponent<Button>().onClick.AddListener(acao);
        return botao.gameObject;
    }

    // A hidden panel over the whole screen: shown, it takes every press.
    static GameObject painel(string nome, Transform pai, params Type[] tipos) => oculto(ui(nome, pai, tipos.Append(typeof(Image)).ToArray()));

    static GameObject oculto(RectTransform objeto){
        objeto.gameObject.SetActive(false);
        return objeto.gameObject;
    }

    // Stretched over the parent.
    static RectTransform ui(string nome, Transform pai, params Type[] tipos){
        // RectTransform is appended to the types so that GameObject creates one instead of a plain
        // Transform.
        RectTransform rt = (RectTransform)new GameObject(nome, tipos.Append(typeof(RectTransform)).ToArray()).transform;
        // Passing false keeps the local values rather than the world position; with a null parent
        // the object becomes a root.
        rt.SetParent(pai, false);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        // Anchors at the corners and a zero sizeDelta make the rect equal to the parent's; with no
        // parent its size is zero until set.
        rt.sizeDelta = Vector2.zero;
        return rt;
    }

    // A box of that size centred at (x, y) from the anchor point.
    static RectTransform caixa(string nome, Transform pai, Vector2 ancora, float x, float y, float largura, float altura, params Type[] tipos){
        RectTransform rt = ui(nome, pai, tipos);
        // Equal anchors make sizeDelta the absolute size, for example 160 by 50 for a button.
        rt.anchorMin = rt.anchorMax = ancora;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(largura, altura);
        return rt;
    }
}
