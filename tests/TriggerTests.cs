using Configs;
using Levels.Utils;
using Triggers;
using UnityEngine;
using Utils.RenderSettingsUtils;
using Xunit;

public class TriggerTests : GameTest
{
    private class Trigerable : MonoBehaviour, ITrigerable
    {
        public int calls;

        public void TriggerMe(Trigger trigger)
        {
            calls++;
        }
    }

    [Fact]
    public void Job16_Trigger_EnteredByTheHeroShowsItsElementsFiresItsEventAndDisablesItself()
    {
        CityLevel city = CityLevel.Build();
        Trigerable counter = CityLevel.Add<Trigerable>(city.Level.transform, "Billboards");
        ElementLayerChanger element = CityLevel.Add<ElementLayerChanger>(counter.transform, "Billboard");
        CityLevel.Set(element, "EnableLayer", (LayerMask)(1 << 5));
        Trigger trigger = CityLevel.Add<Trigger>(city.Level.transform, "Trigger", new Vector3(0, 0.5f, 4));
        trigger.TrigerableContainer = counter.gameObject;
        int fired = 0;
        trigger.Event.AddListener(() => fired++);
        PlayUntil(0.5f);
        Assert.True(trigger.Enabled);
        Assert.Equal(0, element.gameObject.layer);
        PlayUntil(1.5f);
        Assert.Equal(5, element.gameObject.layer);
        Assert.Equal(1, counter.calls);
        Assert.False(trigger.Enabled);
        city.Hero.transform.position = Vector3.zero;
        Steps(1);
        city.Hero.transform.position = trigger.transform.position;
        Steps(1);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void RenderSettingsTrigger_AnimatesAmbientAndFogFromItsTimeOnFromTheLastTriggerAndRestoresThemOnReset()
    {
        RenderSettings.ambientLight = Color.black;
        RenderSettings.fogColor = Color.black;
        RenderSettings.fogDensity = 0.1f;
        CityLevel city = CityLevel.Build();
        RenderSettingsTrigger trigger = CityLevel.Add<RenderSettingsTrigger>(city.Level.transform, "Dusk");
        trigger.TriggerTime = 1;
        var ambient = new RenderSettingsAmbientAnimation { UseAnimation = true, duration = 1, ambientLight = Color.white };
        var fog = new RenderSettingsFogAnimation { UseAnimation = true, duration = 2, fogColor = Color.white, fogDensity = 0.5f };
        CityLevel.Set(trigger, "ambientAnimation", ambient);
        CityLevel.Set(trigger, "fogAnimation", fog);
        RenderSettingsTrigger night = CityLevel.Add<RenderSettingsTrigger>(city.Level.transform, "Night");
        night.TriggerTime = 4;
        CityLevel.Set(night, "ambientAnimation", new RenderSettingsAmbientAnimation { UseAnimation = true, duration = 1, ambientLight = new Color(0, 0, 1) });
        PlayUntil(0.9f);
        Assert.Equal(Color.black, RenderSettings.ambientLight);
        PlayUntil(1.5f);
        Assert.Equal(0.5f, RenderSettings.ambientLight.r, 1);
        Assert.Equal(0.2f, RenderSettings.fogDensity, 1);
        PlayUntil(3.1f);
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        Assert.Equal(Color.white, RenderSettings.fogColor);
        Assert.Equal(0.5f, RenderSettings.fogDensity, 3);
        PlayUntil(4.5f);
        Assert.Equal(0.5f, RenderSettings.ambientLight.r, 1);
        Assert.Equal(1, RenderSettings.ambientLight.b);
        night.ResetElement();
        Assert.Equal(Color.black, RenderSettings.ambientLight);
        trigger.ResetElement();
        Assert.Equal(0.1f, RenderSettings.fogDensity, 3);
        Assert.False(trigger.IsTriggered);
    }

    [Fact]
    public void Job17_ElementLayers_DisableEnableAndRestoreTheLayerOfTheElementAndItsChildren()
    {
        CityLevel.Add<LayerConfig>(null, "LayerConfig").CameraIgnoreLayerIndex = 9;
        var gameObject = new GameObject("Element") { layer = 3 };
        Transform child = CityLevel.Add<Transform>(gameObject.transform, "Child");
        child.gameObject.layer = 3;
        ElementLayerChanger element = gameObject.AddComponent<ElementLayerChanger>();
        CityLevel.Set(element, "EnableLayer", (LayerMask)(1 << 6));
        element.DisableElement();
        Assert.Equal((9, 9), (element.gameObject.layer, child.gameObject.layer));
        element.EnableElement();
        Assert.Equal((6, 6), (element.gameObject.layer, child.gameObject.layer));
        element.RestoreElement();
        Assert.Equal((3, 3), (element.gameObject.layer, child.gameObject.layer));
    }
}
