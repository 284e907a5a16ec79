/*
 * Checks lower-level rules directly, outside any command script. It covers the encrypted save
 * round trip in `Stats`, word placement by `LevelLoader.LoadOthers` and the fit check in
 * `EditorCam.CheckTable`.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void StatsSaveEncryptedUnderTheKeyAndLoadBack()
    {
        // Saves go to a fresh empty folder, so the first load has nothing to read.
        Application.persistentDataPath = Game.NewSaveFolder();
        var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
        Assert.False(new Stats { Key = key }.LoadFromDisk());

        var saved = new Stats { Key = key };
        saved.MyGlobal.Coins = 1234;
        saved.MyGlobal.LocalLevelWords.Add("سیب");
        saved.SaveToDisk();
        // The save is a single file, and its bytes do not contain the saved word as UTF-8 text.
        var bytes = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath).Single());
        Assert.DoesNotContain("سیب", System.Text.Encoding.UTF8.GetString(bytes));

        var loaded = new Stats { Key = key };
        Assert.True(loaded.LoadFromDisk());
        Assert.Equal(1234, loaded.MyGlobal.Coins);
        Assert.Equal("سیب", loaded.MyGlobal.LocalLevelWords.Single());
        Assert.ThrowsAny<CryptographicException>(() => new Stats { Key = new byte[16] }.LoadFromDisk());
    }

    [Fact]
    public void GenerateOthersPlacesEveryWordInAStraightLine()
    {
        Game.Start();
        var words = new[] { "سیب", "انار", "گیلاس", "هلو", "انگور", "موز", "توت", "لیمو" };
        var camera = Game.Get<Transform>("GameCamera");
        camera.gameObject.SetActive(true);
        camera.GetComponent<LevelLoader>().LoadOthers(words.Length, "میوه", words);
        Game.Do("wait 1.5");
        // Every word can be located on the grid, and the player's word list matches the input
        // order.
        Assert.All(words, w => Assert.NotNull(Game.Cells(w)));
        Assert.Equal(words, camera.GetComponent<Player>().Words);
        Assert.Contains("[GameCamera]", Game.Show());
    }

    [Fact]
    public void CheckTableAcceptsWordsThatFitAndRefusesThoseThatCannot()
    {
        var editor = new GameObject("Editor").AddComponent<EditorCam>();
        // Two or eight common words fit. A single eleven-letter word does not, so the check fails.
        Assert.True(editor.CheckTable(2, "میوه", new[] { "سیب", "انار" }));
        Assert.True(editor.CheckTable(8, "میوه", new[] { "گیلاس", "انگور", "نارنگی", "هندوانه", "خربزه", "زردالو", "البالو", "گلابی" }));
        Assert.False(editor.CheckTable(1, "میوه", new[] { "ابپتثجچحخد" }));
    }
}
