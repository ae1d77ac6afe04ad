/*
 * Checks the enemy's behaviour by building bodies with Scenes, stepping frames and delivering
 * collisions and triggers by hand with SendMessage. Each test starts from Engine.Clear, level 1
 * and a LevelManager wanting two enemies; as this state is static, tests run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ArenaTests
{
    readonly LevelManager level;

    public ArenaTests()
    {
        Engine.Clear();
        // GameManager.Instance lives across tests and Clear does not reset it.
        GameManager.Instance.CurrentLevel = 1;
        level = Scenes.Level(2);
    }

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");

    static Vector3 Toward(Component from, Component to) => (to.transform.position - from.transform.position).normalized;

    static void Touch(Component enemy, Component other, Vector3 point, string message = "OnCollisionEnter") =>
        enemy.gameObject.SendMessage(message, new Collision(other.GetComponent<Collider>(), point));

    static void Trigger(Component enemy, string tag) =>
        enemy.gameObject.SendMessage("OnTriggerEnter", Scenes.Body(tag, tag, "Default", new Vector3(50, 0, 50)).GetComponent<Collider>());

    [Fact]
    public void Steers_at_the_body_in_its_ray_else_toward_the_player()
    {
        var seen = Scenes.Body("Other", "Enemy", "Enemy", new Vector3(0.4f, 0, 4), 1);
        var player = Scenes.Player(new Vector3(0, 0, -10));
        var enemy = Scenes.Enemy("Enemy", new Vector3());
        Engine.Step();
        Near(Toward(enemy, seen.transform), enemy.transform.forward);

        seen.SetActive(false);
        Engine.Step();
        Near(Toward(enemy, player), enemy.transform.forward);
    }

    [Theory]
    [InlineData(1, 505f, 0.4f)]
    [InlineData(11, 730f, 0.6f)]
    public void Bounces_away_stunned_on_layer_Player(int currentLevel, float force, float stun)
    {
        GameManager.Instance.CurrentLevel = currentLevel;
        var player = Scenes.Player(new Vector3(0, 0, 5));
        var enemy = Scenes.Enemy("Enemy", new Vector3());
        Engine.Step();
        var at = enemy.transform.position;
        Touch(enemy, player, at + Vector3.forward * 0.5f);
        // A force F over one 0.02 s step on mass 1 gives F × 0.02, so level 1 sends the enemy back
        // at 10.1 along -z.
        Near(new Vector3(0, 0, -force * Time.fixedDeltaTime), enemy.GetComponent<Rigidbody>().velocity);

        Scenes.Run(stun - 0.05f);
        Near(at, enemy.transform.position);
        Scenes.Run(0.1f);
        Assert.True((enemy.transform.position - at).magnitude > 0.01f);
        // The runs add to 1.45 s after the hit with the layer still Player, and 0.1 s more finds
        // it back on Enemy.
        Scenes.Run(1.4f - stun);
        Assert.Equal(LayerMask.NameToLayer("Player"), enemy.gameObject.layer);
        Scenes.Run(0.1f);
        Assert.Equal(LayerMask.NameToLayer("Enemy"), enemy.gameObject.layer);
    }

    [Fact]
    public void Back_side_hit_pushes_the_player_and_the_enemy_along()
    {
        var player = Scenes.Player(new Vector3(0, 0, 2));
        var enemy = Scenes.Enemy("Enemy", new Vector3());
        Touch(enemy, GameObject.Find("BackSide").transform, new Vector3(0.3f, 0, 0.4f));
        // The unit direction from the enemy at the origin to the contact (0.3, 0, 0.4) is (0.6, 0,
        // 0.8); the player gets 555 over mass 1.35, the enemy 305 over mass 1. No frame has run,
        // so Start has not either.
        Near(new Vector3(0.6f, 0, 0.8f) * (555 * Time.fixedDeltaTime / 1.35f), player.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0.6f, 0, 0.8f) * (305 * Time.fixedDeltaTime), enemy.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void Water_counts_once_grows_the_hitter_and_the_last_enemy_wins_the_level()
    {
        var player = Scenes.Player(new Vector3(0, 0, 2));
        var enemy = Scenes.Enemy("Enemy", new Vector3());
        var unhit = Scenes.Enemy("Unhit", new Vector3(9, 0, 0));
        var water = Scenes.Water();
        Engine.Step();
        Touch(enemy, player, enemy.transform.position + Vector3.forward * 0.5f);
        Touch(enemy, water, enemy.transform.position);
        Touch(enemy, water, enemy.transform.position);
        Assert.Equal(1, level.Objectives);
        // Mass rises from 1.35 by 0.1 and scale from 1 to 1.2.
        Assert.Equal(1.45f, player.GetComponent<Rigidbody>().mass, 4);
        Near(new Vector3(1.2f, 1.2f, 1.2f), player.transform.localScale);
        Assert.Equal(1, player.score);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Splash(Clone)"));
        Assert.False(level.levelCompletePanel.activeSelf);

        // An enemy the player never hit still lowers Objectives to 0, which completes the level.
        Touch(unhit, water, unhit.transform.position);
        Assert.True(level.levelCompletePanel.activeSelf);
        Assert.Equal(2, GameManager.Instance.CurrentLevel);
    }

    [Fact]
    public void Turns_at_boundaries_and_every_3_s_after_a_contact_ends()
    {
        var enemy = Scenes.Enemy("Enemy", new Vector3());
        Engine.Step();
        Near(Vector3.forward, enemy.transform.forward);
        Trigger(enemy, "Boundry");
        Near(-Vector3.forward, enemy.transform.forward);

        var far = new Vector3(50, 0, -50);
        Touch(enemy, Scenes.Body("Other", "Enemy", "Enemy", far, 1).transform, far, "OnCollisionExit");
        // The turn back comes 3 s after the contact ended: not at 2.9 s, yet by 3.1 s.
        Scenes.Run(2.9f);
        Near(-Vector3.forward, enemy.transform.forward);
        Scenes.Run(0.2f);
        Near(Vector3.forward, enemy.transform.forward);

        Trigger(enemy, "BoundryMiddle");
        // sin 150° = 0.5 and cos 150° ≈ -0.866, so this is +z turned 150° about y.
        var turned = new Vector3(0.5f, 0, -0.8660254f);
        Near(turned, enemy.transform.forward);
        var player = Scenes.Player(enemy.transform.position + new Vector3(-5, 0, 0));
        // Chasing the player resumes between 0.3 s and 0.5 s after the middle boundary.
        Scenes.Run(0.3f);
        Near(turned, enemy.transform.forward);
        Scenes.Run(0.2f);
        Near(Toward(enemy, player), enemy.transform.forward);
    }
}
