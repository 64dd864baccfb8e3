/*
 * Drives the example's commands to check how dragging the panel dividers resizes the screen areas,
 * which limits those areas are held to, how big the drops scroll content gets, and where a
 * world-space drop target places a block. Each test but the last opens level 1 through abrirFase;
 * the last builds its objects by hand after Engine.Reset.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RedimensionaTestes : Jogo
{
    [Fact]
    public void arrastarAsDivisoriasRedimensionaATela(){
        abrirFase(1);
        cmd("arrastar \"Panel Ambos\" 700 400");
        // Screen widths add up to 700 + 580 = 1280 and the height is 720, so the drops panel gets
        // 400 and the background panel gets 720 - 400 = 320.
        Assert.Equal(new Rect(0, 0, 700, 720), naTela("Scroll View Target"));
        Assert.Equal(new Rect(700, 0, 580, 400), naTela("Scroll View Drops"));
        Assert.Equal(new Rect(700, 400, 580, 320), naTela("Painel Fundo"));
        // The Executar button is inset by 10 on each side of the 700-wide target: 700 - 2 × 10 =
        // 680.
        Assert.Equal(new Rect(10, 25, 680, 50), naTela("Executar"));
    }

    [Fact]
    public void divisoriasFicamNosLimitesEVoltamQuandoPassamDe26PorCento(){
        abrirFase(1);
        cmd("arrastar \"Panel Vertical\" 100 400");
        Assert.Equal(300, naTela("Scroll View Target").width);
        cmd("arrastar \"Panel Vertical\" 1200 400");
        Assert.Equal(960, naTela("Scroll View Target").width);
        cmd("arrastar \"Panel Horizontal\" 1100 10");
        Assert.Equal(200, naTela("Scroll View Drops").height);
        cmd("arrastar \"Panel Horizontal\" 1100 700");
        Assert.Equal(540, naTela("Scroll View Drops").height);
        // Narrowing the window leaves the 960 width until the next frame, which puts both dividers
        // back to 300 and 200.
        cmd("janela 1000 720");
        Assert.Equal(960, naTela("Scroll View Target").width);
        Engine.Frame();
        Assert.Equal(300, naTela("Scroll View Target").width);
        Assert.Equal(200, naTela("Scroll View Drops").height);
    }

    [Fact]
    public void conteudoDaRolagemTemOMaiorTamanhoEmCadaEixo(){
        abrirFase(1);
        cmd("arrastar \"Panel Vertical\" 1200 400");
        cmd("esperar 1.7");
        Assert.Equal(new Vector2(960, 200), de<ScrollRect>("Scroll View Drops").content.rect.size);
    }

    [Fact]
    public void alvoNoMundoEncaixaOBlocoPelaBordaEsquerda(){
        Engine.Reset();
        EstadoDropTarget alvo = new GameObject("Alvo", typeof(EstadoDropTarget)).GetComponent<EstadoDropTarget>();
        new GameObject("Area", typeof(Renderer)).transform.SetParent(alvo.transform);
        alvo.transform.GetChild(0).GetComponent<Renderer>().size = new Vector3(4, 1, 0);
        // The area is 4 wide and centred at x = 10, so its left edge is at 8.
        alvo.transform.position = new Vector3(10, 3, 0);
        Transform bloco = new GameObject("Bloco").transform;
        new GameObject("Peca", typeof(Renderer)).transform.SetParent(bloco);
        bloco.GetChild(0).GetComponent<Renderer>().size = new Vector3(2, 1, 0);
        bloco.position = new Vector3(0, 0, 5);
        Assert.True(alvo.tenteAdicionarNovoDrop(bloco));
        // The 2-wide piece is centred at 8 + 1 = 9, so its left edge meets the area's left edge. y
        // comes from the target and z keeps the block's 5.
        Assert.Equal(new Vector3(9, 3, 5), bloco.position);
        Assert.True(alvo.tenteRemoverDrop());
        Assert.Null(alvo.dropSlot);
    }
}
