using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlocosTestes : Jogo
{
    static float larguraCorrecao(string alvo) => t(alvo).Find("Correcao").GetComponent<LayoutElement>().preferredWidth;
    static Transform ocupante(string alvo) => de<EstadoDropTargetPanel>(alvo).dropSlot;

    [Fact]
    public void arrastarParaAlvoVazioEncaixaOBlocoAEsquerda(){
        abrirFase(1);
        Transform bloco = t("Bloco A"), canvas = t("Canvas");
        Engine.PointerDown(Exemplo.centro("Bloco A"));
        Engine.PointerMove(new Vector2(700, 400));
        Assert.True(de<AudioSource>("somLevantaBloco").isPlaying);
        Assert.Same(bloco, canvas.GetChild(canvas.childCount - 1));
        Assert.Equal(new Vector2(700, 400), naTela("Bloco A").min + naTela("Bloco A").size * 0.5f);
        Engine.PointerUp(Exemplo.centro("Alvo 1"));
        Assert.True(de<AudioSource>("somColocaBloco").isPlaying);
        Assert.Same(bloco, t("Alvo 1").GetChild(1));
        Assert.Same(bloco, ocupante("Alvo 1"));
        Rect faixa = naTela("Faixa"), encaixado = naTela("Bloco A");
        Assert.Equal(faixa.x, encaixado.x);
        Assert.Equal(faixa.y, encaixado.y);
        Assert.Equal(80, larguraCorrecao("Alvo 1"));
        Assert.False(t("Alvo 1").Find("Correcao").GetComponent<Image>().enabled);
    }

    [Fact]
    public void soltarEmAlvoOcupadoDevolveOOcupanteOuTrocaOsDois(){
        abrirFase(1);
        Vector3 original = t("Bloco A").localPosition;
        cmd("clicar \"Bloco A\"");
        cmd("arrastar \"Bloco C\" \"Alvo 1\"");
        Assert.Same(t("Bloco C"), ocupante("Alvo 1"));
        Assert.Same(t("Drops(Clone)"), t("Bloco A").parent);
        Assert.Equal(original, t("Bloco A").localPosition);
        cmd("clicar \"Bloco B\"");
        cmd("arrastar \"Bloco C\" \"Alvo 2\"");
        Assert.Same(t("Alvo 2"), t("Bloco C").parent);
        Assert.Same(t("Alvo 1"), t("Bloco B").parent);
        Assert.Same(t("Bloco B"), ocupante("Alvo 1"));
        Assert.Same(t("Bloco C"), ocupante("Alvo 2"));
        Assert.Equal(90, larguraCorrecao("Alvo 1"));
        Assert.Equal(100, larguraCorrecao("Alvo 2"));
    }

    [Fact]
    public void soltarForaDosAlvosDevolveOBlocoALista(){
        abrirFase(1);
        Vector3 original = t("Bloco A").localPosition;
        cmd("clicar \"Bloco A\"");
        cmd("arrastar \"Bloco A\" 900 500");
        Assert.Same(t("Drops(Clone)"), t("Bloco A").parent);
        Assert.Equal(original, t("Bloco A").localPosition);
        Assert.Null(ocupante("Alvo 1"));
        Assert.Equal(240, larguraCorrecao("Alvo 1"));
    }

    [Fact]
    public void clicarPoeNoPrimeiroAlvoLivreOuDevolveALista(){
        abrirFase(1);
        cmd("clicar \"Bloco B\"");
        cmd("clicar \"Bloco A\"");
        Assert.Same(t("Bloco B"), ocupante("Alvo 1"));
        Assert.Same(t("Bloco A"), ocupante("Alvo 2"));
        cmd("clicar \"Bloco C\"");
        Assert.Same(t("Drops(Clone)"), t("Bloco C").parent);
        cmd("clicar \"Bloco B\"");
        Assert.Same(t("Drops(Clone)"), t("Bloco B").parent);
        Assert.Null(ocupante("Alvo 1"));
        cmd("clicar \"Bloco C\"");
        Assert.Same(t("Bloco C"), ocupante("Alvo 1"));
    }

    [Fact]
    public void passarPorCimaRealcaOBloco(){
        abrirFase(1);
        Image peca = t("Bloco A").GetChild(0).GetComponent<Image>();
        cmd("passar \"Bloco A\"");
        Assert.Equal(new Color(253f / 255f, 223f / 255f, 188f / 255f), peca.color);
        cmd("passar Executar");
        Assert.Equal(Color.white, peca.color);
    }
}
