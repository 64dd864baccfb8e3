/*
 * Checks the title screen: when Continuar appears, what Iniciar, Continuar, Apagar Dados and the
 * legal message do, and how the closing scroll returns to the title. Every test starts through
 * abrir, with or without a saved level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TelaInicialTestes : Jogo
{
    [Fact]
    public void continuarSoComFaseSalvaEHeroiQuandoVenceu(){
        abrir();
        Assert.False(ativo("Continuar"));
        abrir(2);
        Assert.True(ativo("Continuar"));
        // The closing scroll is loaded directly, so no level needs to be played first.
        SceneManager.LoadScene("Pergaminho Encerramento");
        Engine.Frame();
        cmd("clicar Seguir");
        Assert.Equal("Tela Inicial", Engine.sceneName);
        Assert.True(ativo("Heroi Evoluido"));
        Assert.False(ativo("Venceu"));
    }

    [Fact]
    public void iniciarApagaOSalvoEAbreOPergaminho(){
        abrir(3);
        // clicar runs no frame, so the loading state can be checked before the scene changes on
        // the next frame.
        clicar("Iniciar");
        Assert.False(PlayerPrefs.HasKey(GameManager.FASE_SALVA));
        Assert.False(ativo("Iniciar") || ativo("Continuar") || ativo("Apagar Dados") || ativo("Mensagem Legal"));
        Assert.True(ativo("Carregando"));
        Engine.Frame();
        Assert.Equal("Pergaminho Abertura", Engine.sceneName);
    }

    [Fact]
    public void continuarAbreAFaseSalva(){
        abrir(3);
        clicar("Continuar");
        Assert.True(ativo("Carregando"));
        Engine.Frame();
        Assert.Equal("Fases", Engine.sceneName);
        Assert.Equal(3, maquina.GetInteger("Fase"));
        // Level 3 is expected to bring four drop targets.
        Assert.Equal(4, t("DropTargets(Clone)").childCount);
    }

    [Fact]
    public void apagarDadosRecarregaSemContinuar(){
        abrir(3);
        // cmd is used, so the reload is done before the asserts run.
        cmd("clicar \"Apagar Dados\"");
        Assert.False(PlayerPrefs.HasKey(GameManager.FASE_SALVA));
        Assert.Equal("Tela Inicial", Engine.sceneName);
        Assert.False(ativo("Continuar"));
    }

    [Fact]
    public void mensagemLegalAbreEFecha(){
        abrir();
        cmd("clicar \"Mensagem Legal\"");
        Assert.True(ativo("Painel Mensagem Legal"));
        cmd("clicar \"Fechar Mensagem Legal\"");
        Assert.False(ativo("Painel Mensagem Legal"));
    }
}
