using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HealthTests {
    [Fact]
    public void DamageAndHealRefuseNegativeAmountsAndHealStopsAtTheMaximum() {
        PlayerPrefs.path = Path.GetTempFileName();
        Health health = null;
        Engine.buildSettings = new (string, Action)[] { ("Test", () => {
            GameObject player = new GameObject("Player");
            player.AddComponent<SpriteRenderer>();
            health = player.AddComponent<Health>();
        }) };
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();

        Assert.Throws<ArgumentOutOfRangeException>(() => health.Damage(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => health.Heal(-1));
        health.Damage(3);
        Engine.Frame();
        Assert.Equal(2, health.publicHealth);
        health.Heal(10);
        Engine.Frame();
        Assert.Equal(5, health.publicHealth);
    }
}
