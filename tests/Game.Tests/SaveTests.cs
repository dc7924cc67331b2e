/*
 * Checks that a first DataTable.Init fills PlayerModel with defaults, with Length taken from the
 * type-2 up config, stores it in PlayerPrefs only in enciphered form, and that a saved change is
 * still there after Restart and a new Init.
 */
using UnityEngine;
using Xunit;

// 职责 3：进度的保存与读取
public class SaveTests : World
{
    [Fact]
    public void FirstStartMakesDefaultsSavedEncryptedAndARestartReadsThemBack()
    {
        DataTable.Init();
        var player = DataTable.GetModel<PlayerModel>();
        var config = ReadUpConfig.ReadConfig();
        Assert.Equal(config.upConfigList.Find(c => c.Type == 2).Stats[0], player.Length);
        Assert.Equal(3, player.CurrentEnergy);
        Assert.NotEmpty(player.Achievements);

        string saved = PlayerPrefs.GetString("PlayerModel");
        Assert.DoesNotContain("GemNum", saved);
        Assert.Contains("\"GemNum\":0", EncryptDecipherTool.Decipher(saved));

        player.GemNum = 7;
        DataTable.SaveModel<PlayerModel>();
        Restart();
        DataTable.Init();
        Assert.Equal(7, DataTable.GetModel<PlayerModel>().GemNum);
    }
}
