using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FasesTestes : Jogo
{
    static Image correcao(string alvo) => t(alvo).Find("Correcao").GetComponent<Image>();

    [Fact]
    public void novoJogoComecaNaFase1ComEntradaBloqueadaUmQuadro(){
        abrir();
        cmd("clicar Iniciar");
        cmd("clicar Seguir");
        Assert.True(ativo("Bloqueia Entrada"));
        Engine.Frame();
        Assert.False(ativo("Bloqueia Entrada"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.FASE_SALVA));
        Assert.True(de<AudioSource>("Musica Collapse").isPlaying);
        Assert.False(de<Button>("Retornar").interactable);
    }

    [Fact]
    public void carregarFaseTrocaAFaseEAMusica(){
        novoJogo();
        cmd("enviar GameManager irProximaFase");
        Assert.False(ativo("Musica Collapse"));
        Assert.Equal("Legend", de<AudioSource>("GameManager").clip.name);
        Assert.True(de<AudioSource>("GameManager").isPlaying);
        Assert.Equal(2, PlayerPrefs.GetInt(GameManager.FASE_SALVA));
        Assert.Equal(1, de<ScrollRect>("Scroll View Target").content.childCount);
        Assert.Equal(3, t("DropTargets(Clone)").childCount);
        Assert.Equal(4, t("Drops(Clone)").childCount);
        Assert.True(de<Button>("Executar").interactable);
        Assert.False(de<Button>("Avancar").interactable);
        Assert.True(de<Button>("Retornar").interactable);
        Assert.Equal(2, maquina.GetInteger("Fase"));
        Assert.False(maquina.GetBool("Resolvido"));
        Assert.True(ativo("Balao 2"));
        Assert.False(ativo("Balao 1"));
    }

    [Fact]
    public void faseAnteriorNaoPassaDe1EProximaVolta(){
        abrirFase(2);
        cmd("enviar GameManager irAnteriorFase");
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.FASE_SALVA));
        cmd("enviar GameManager irAnteriorFase");
        Assert.Equal(1, maquina.GetInteger("Fase"));
        cmd("enviar GameManager irProximaFase");
        Assert.Equal(2, maquina.GetInteger("Fase"));
    }

    [Fact]
    public void executarCertoMostraAMensagemDaFase(){
        novoJogo();
        cmd("clicar \"Bloco A\"");
        cmd("clicar \"Bloco B\"");
        cmd("clicar Executar");
        Assert.True(ativo("Mensagem 1"));
        Assert.False(ativo("Mensagem 2"));
        Assert.False(ativo("Feedback Negativo"));
        Assert.False(ativo("Musica Collapse"));
    }

    [Fact]
    public void executarErradoMarcaOsAlvosErradosEVazios(){
        abrirFase(2);
        cmd("clicar \"Bloco A\"");
        cmd("clicar \"Bloco C\"");
        cmd("clicar Executar");
        Assert.True(ativo("Feedback Negativo"));
        Assert.False(ativo("Feedback Positivo"));
        Assert.False(correcao("Alvo 1").enabled);
        Assert.True(correcao("Alvo 2").enabled);
        Assert.True(correcao("Alvo 3").enabled);
        cmd("clicar \"Tentar Novamente\"");
        Assert.False(ativo("Feedback Negativo"));
    }

    [Fact]
    public void fase5TemSeuProprioFeedbackNegativo(){
        abrirFase(5);
        cmd("clicar Executar");
        Assert.True(ativo("Feedback Negativo Fase 5"));
        Assert.False(ativo("Feedback Negativo"));
        cmd("clicar \"Tentar Novamente Fase 5\"");
        Assert.False(ativo("Feedback Negativo Fase 5"));
    }

    [Fact]
    public void fimDaFaseExplodeEAbreAProxima(){
        abrirFase(1);
        cmd("clicar \"Vence Fase\"");
        cmd("clicar \"Proxima Fase\"");
        Assert.False(ativo("Feedback Positivo"));
        Assert.True(ativo("Bloqueia Entrada"));
        Assert.False(ativo("Balao 1"));
        cmd("esperar 1");
        Assert.True(ativo("Explosao Pequena"));
        Assert.True(maquina.GetBool("Resolvido"));
        cmd("esperar 1.8");
        Assert.False(ativo("Explosao Pequena"));
        Assert.False(ativo("Bloqueia Entrada"));
        Assert.Equal(2, maquina.GetInteger("Fase"));
        Assert.Equal(2, PlayerPrefs.GetInt(GameManager.FASE_SALVA));
    }

    [Fact]
    public void fimDaFase7VaiAoEncerramentoSemSalvo(){
        abrirFase(7);
        cmd("clicar \"Vence Fase\"");
        cmd("clicar \"Proxima Fase\"");
        cmd("esperar 2.8");
        Assert.True(ativo("Explosao Grande"));
        Assert.Equal(8, maquina.GetInteger("Fase"));
        cmd("esperar 3.5");
        Assert.Equal("Pergaminho Encerramento", Engine.sceneName);
        Assert.False(PlayerPrefs.HasKey(GameManager.FASE_SALVA));
        Assert.True(ativo("Venceu"));
    }

    [Fact]
    public void gabaritosVaoAte1EVoltamAFaseAtual(){
        abrirFase(3);
        ScrollRect alvos = de<ScrollRect>("Scroll View Target");
        cmd("clicar Retornar");
        Assert.Equal(3, alvos.content.GetChild(0).childCount);
        Assert.False(alvos.content.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Bloco A", t("Alvo 1").GetChild(1).name);
        Assert.Equal(1, de<ScrollRect>("Scroll View Drops").content.GetChild(0).childCount);
        Assert.False(de<Button>("Executar").interactable);
        Assert.False(de<Button>("Vence Fase").interactable);
        Assert.True(de<Button>("Avancar").interactable);
        Assert.Equal(2, maquina.GetInteger("Fase"));
        Assert.True(maquina.GetBool("Resolvido"));
        Assert.True(ativo("Balao 2"));
        cmd("clicar Retornar");
        Assert.Equal(2, alvos.content.GetChild(0).childCount);
        Assert.False(de<Button>("Retornar").interactable);
        cmd("clicar Avancar");
        cmd("clicar Avancar");
        Assert.Equal(1, alvos.content.childCount);
        Assert.Equal(4, t("DropTargets(Clone)").childCount);
        Assert.True(de<Button>("Executar").interactable);
        Assert.False(de<Button>("Avancar").interactable);
        Assert.Equal(3, maquina.GetInteger("Fase"));
        Assert.False(maquina.GetBool("Resolvido"));
    }

    [Fact]
    public void venceFaseSoComModoDebug(){
        abrirFase(2);
        cmd("clicar \"Vence Fase\"");
        Assert.True(ativo("Feedback Positivo"));
        Assert.True(ativo("Mensagem 2"));
        abrir(2);
        Engine.scenes["Fases"] = () => {
            Cenas.fases();
            de<GameManager>("GameManager").modoDebug = false;
        };
        cmd("clicar Continuar");
        Assert.False(ativo("Vence Fase"));
    }

    [Fact]
    public void comoJogarAbreEFecha(){
        abrirFase(1);
        cmd("clicar \"Como Jogar\"");
        Assert.True(ativo("Painel Como Jogar"));
        cmd("clicar \"Fechar Como Jogar\"");
        Assert.False(ativo("Painel Como Jogar"));
    }
}
