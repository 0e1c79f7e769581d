/*
 * Drives whole levels through typed input lines and timed waits, then reads back what the screen
 * shows: the held unit card, the stats panel, building health labels, damage icons, particles,
 * card hover scaling and the mana panel fade. Each test loads a fresh scene through Load, so state
 * from one test does not carry into the next. Timing checks bracket a duration between two waits
 * rather than asserting an exact moment.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the screen shows about units, and the visual effects.
/// </summary>
public class ScreenTests : SceneTest
{
    [Fact]
    public void HoldingATouchOnAUnitShowsItsCardUntilTheFingerMovesOrLifts()
    {
        Load("Level1");
        // The third number sets how long the touch is held; half a second is too short to open the
        // card, and the extra wait below crosses the threshold.
        Run("touch -1 -3 0.5");
        Assert.False(Open("UnitCardToDisplay"));
        Run("wait 0.5");
        Assert.True(Open("UnitCardToDisplay"));
        Assert.Equal("Spartan", CardSystemScript.instance.unitNameText.text);
        Assert.Equal("UNIT", CardSystemScript.instance.unitCardType.text);
        Run("move -1 -3");
        Assert.False(Open("UnitCardToDisplay"));

        // A one-second hold already passes the threshold inside this line, so the card is open
        // before any wait.
        Run("touch -1 -3 1");
        Assert.True(Open("UnitCardToDisplay"));
        Run("lift");
        Assert.False(Open("UnitCardToDisplay"));
    }

    [Fact]
    public void PointingAtAUnitOpensItsStatsPanelUntilThatUnitIsLeft()
    {
        Load("Level1");
        Run("point -1 -3");
        Assert.True(Open("StatsPanel"));
        // The panel sits 1.5 to the right of the unit at the same height: -1 + 1.5 gives 0.5.
        Assert.Equal(new Vector3(0.5f, -3, 0), Gm.statsPanel.transform.position);
        Assert.Equal("Spartan", Gm.unitName.text);
        Assert.Equal("Type: Soldier", Gm.unitType.text);
        Assert.Equal("Attack: 2", Gm.unitAttack.text);
        Assert.Equal("Health: 3", Gm.unitHealth.text);
        Assert.Equal("Effect: ", Gm.unitEffect.text);

        Run("point 1 3");
        Assert.True(Open("StatsPanel"));
        Assert.Equal("Blue Soldier 1", Gm.unitName.text);
        Assert.Equal("Effect: BlueSoldier1", Gm.unitEffect.text);
        // Pointing at a spot with no unit is what closes the panel.
        Run("point 0 0");
        Assert.False(Open("StatsPanel"));
    }

    [Fact]
    public void BuildingLabelsShowTheirOwnBuildingsHealth()
    {
        Load("Level5");
        Assert.Equal("20", Text("RedBuildingHealth"));
        Assert.Equal("20", Text("BlueBuildingHealth"));
        Run("drag " + GiveCard("Spartan") + " -1 -3");
        Assert.Equal("Spartan", UnitAt(-1, -3).unitName);
        // Only the red label changes after the Spartan is placed, which shows each label reads its
        // own building.
        Assert.Equal("18", Text("RedBuildingHealth"));
        Assert.Equal("20", Text("BlueBuildingHealth"));
    }

    [Fact]
    public void DamageIconShowsItsDamageAndGoesAway()
    {
        Load("Level1");
        DamageIcon icon = Object.Instantiate(Gm.redBuilding.damageIcon, Vector3.zero, Quaternion.identity);
        icon.Setup(3);
        // Damage 3 selects sprite index 2, so the sprites are indexed by damage minus one.
        Assert.Same(icon.damageSprites[2], icon.GetComponent<SpriteRenderer>().sprite);
        // Waits of 0.9 and then 0.2 seconds bracket the icon's lifetime between 0.9 and 1.1
        // seconds.
        Run("wait 0.9");
        Assert.False(icon == null);
        Run("wait 0.2");
        Assert.True(icon == null);
    }

    [Fact]
    public void ParticlesEndThemselvesAndKeepAnimatingWhilePaused()
    {
        Load("Level1");
        ParticleManager particles = ParticleManager.instance;
        GameObject heal = Object.Instantiate(particles.healBuffParticle, Vector3.zero, Quaternion.identity);
        GameObject spawn = Object.Instantiate(particles.philosopherDeathSpawnParticle, Vector3.zero, Quaternion.identity);
        GameObject pull = Object.Instantiate(particles.pullParticle, Vector3.zero, Quaternion.identity);
        GameObject firework = Object.Instantiate(particles.fireworksParticle, Vector3.zero, Quaternion.identity);
        Run("wait 0.5");
        Assert.NotEqual(Vector3.zero, heal.transform.position);
        Assert.True(pull.GetComponent<ParticleSystem>().isPlaying);
        Vector3 turned = firework.transform.eulerAngles;
        Run("wait 0.4");
        Assert.False(pull.GetComponent<ParticleSystem>().isPlaying);
        Assert.NotEqual(turned, firework.transform.eulerAngles);
        Run("wait 0.8");
        Assert.True(heal == null);
        // The spawn particle ends by deactivating itself and stays in the scene, unlike the heal
        // and pull particles, which are destroyed.
        Assert.False(spawn == null);
        Assert.False(spawn.activeSelf);
        Assert.True(pull == null);

        Time.timeScale = 0;
        ParticleSystem paused = Object.Instantiate(particles.ifParticle, Vector3.zero, Quaternion.identity).GetComponent<ParticleSystem>();
        Run("wait 0.5");
        // With timeScale at zero the particle still advances past 0.4 seconds in half a second, so
        // it runs on unscaled time.
        Assert.True(paused.time > 0.4f);
    }

    [Fact]
    public void HoveringScalesACardUpAndBack()
    {
        Load("Level1");
        Transform card = CardSystemScript.instance.playerHandUI.GetChild(1);
        // Pointing away first makes the next point a fresh entry onto the card.
        Run("point 0 0");
        Run("point " + card.position.x + " " + card.position.y);
        Assert.Equal(1.2f, card.localScale.x, 3);
        Run("point 0 0");
        Assert.Equal(1f, card.localScale.x, 3);
    }

    [Fact]
    public void PanelFadesInWhenShownAndTurnsClearWhenHidden()
    {
        Load("Level1");
        Image background = Gm.noMoreManaPanel.transform.GetChild(0).GetComponent<Image>();
        Gm.StartCoroutine(Gm.TurnNoMoreManaPanel());
        // After 1.6 seconds the first run has left the background fully clear; the second run then
        // fades it back in from there.
        Run("wait 1.6");
        Assert.Equal(0, background.color.a);
        Gm.StartCoroutine(Gm.TurnNoMoreManaPanel());
        Run("wait 0.1");
        Assert.True(background.color.a > 0 && background.color.a < 1);
        Run("wait 0.5");
        Assert.True(background.color.a > 0.9f);
    }
}
