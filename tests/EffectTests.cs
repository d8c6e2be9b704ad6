/*
 * Each test starts a fresh scene, sets the component's private fields through Scene.Set before its
 * object is switched on, then advances frames and reads back color, scale or whether the object
 * still exists. Most tests also switch the object off again and check that the effect undoes
 * itself.
 */
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void AlphaPulse_RaisesAndLowersTheSpriteAlpha_AndClearsItWhenDisabled()
    {
        Scene.Start();
        tk2dSprite sprite = Scene.Object("Glow").AddComponent<tk2dSprite>();
        AlphaPulseAnimUI pulse = Scene.Inactive<AlphaPulseAnimUI>("Pulse");
        Scene.Set(pulse, "sprite", sprite);
        pulse.gameObject.SetActive(true);
        Assert.Equal(0f, sprite.color.a);

        Scene.Frames(5);
        float rising = sprite.color.a;
        Scene.Frames(5);
        float top = sprite.color.a;
        Scene.Frames(5);
        // Three samples five frames apart must show a partly raised alpha, then a higher one, then
        // a lower one. So the alpha has to come back down rather than only climb.
        Assert.InRange(rising, 0.1f, 0.95f);
        Assert.True(top > rising);
        Assert.True(sprite.color.a < top);

        // Disabling must put the alpha back to 0 and keep it there over the following frames.
        pulse.gameObject.SetActive(false);
        Scene.Frames(3);
        Assert.Equal(0f, sprite.color.a);
    }

    [Fact]
    public void ScaleAnim_ScalesAfterItsDelay_StopsAtItsTarget_AndRestoresWhenDisabled()
    {
        Scene.Start();
        ScaleAnimUI anim = Scene.Inactive<ScaleAnimUI>("Badge");
        Scene.Set(anim, "targetScale", new Vector3(2f, 2f, 2f));
        Scene.Set(anim, "duration", 1f);
        Scene.Set(anim, "delay", 0.5f);
        anim.gameObject.SetActive(true);

        // With a 0.5 delay and a 1 duration, the frame counts are set so that four frames leave
        // the scale untouched and ten land mid-scale. By twenty frames the scale must equal the
        // target exactly.
        Scene.Frames(4);
        Assert.Equal(Vector3.one, anim.transform.localScale);
        Scene.Frames(6);
        Assert.InRange(anim.transform.localScale.x, 1.1f, 1.9f);
        Scene.Frames(10);
        Assert.Equal(new Vector3(2f, 2f, 2f), anim.transform.localScale);

        anim.gameObject.SetActive(false);
        // The scale is restored on disabling itself, with no further frame.
        Assert.Equal(Vector3.one, anim.transform.localScale);
    }

    [Fact]
    public void DestroyThisTimed_EndsItsObjectAfterItsTime_NotBefore()
    {
        Scene.Start();
        SM_destroyThisTimed effect = Scene.Object("Explosion").AddComponent<SM_destroyThisTimed>();
        effect.destroyTime = 1f;

        // Nine frames must fall short of destroyTime 1 and twelve must pass it. The null
        // comparison relies on Unity's check for destroyed objects.
        Scene.Frames(9);
        Assert.True(effect.gameObject != null);
        Scene.Frames(3);
        Assert.True(effect.gameObject == null);
    }

    [Fact]
    public void Bounce_WithNoWallToBounceOn_EndsAndLeavesItsEffect()
    {
        Scene.Start();
        bounce ball = Scene.Object("Ball").AddComponent<bounce>();
        ball.transform.position = new Vector3(3f, 0f, 4f);
        ball.FX = Scene.Object("Spark");

        // With nothing to bounce on, one frame is enough for the ball to switch itself off and
        // leave a copy of FX at its own position. Unity's "(Clone)" suffix is how that copy is
        // found.
        Scene.Frames(1);
        Assert.False(ball.gameObject.activeSelf);
        GameObject spark = GameObject.Find("Spark(Clone)");
        Assert.NotNull(spark);
        Assert.Equal(new Vector3(3f, 0f, 4f), spark.transform.position);
    }

    [Fact]
    public void ShopShadow_FadesAsItsListReachesTheStart()
    {
        Scene.Start();
        tk2dUIScrollableArea list = Scene.Object("List").AddComponent<tk2dUIScrollableArea>();
        tk2dSlicedSprite shadow = Scene.Object("Shadow").AddComponent<tk2dSlicedSprite>();
        ShopShadowConttroller controller = Scene.Inactive<ShopShadowConttroller>("LeftShadow");
        Scene.Set(controller, "scrolls", new System.Collections.Generic.List<tk2dUIScrollableArea> { list });
        Scene.Set(controller, "shadow", shadow);
        Scene.Set(controller, "IsLeftShadow", true);
        controller.gameObject.SetActive(true);
        Assert.Equal(0f, shadow.color.a);

        // The shadow updates as soon as Value changes: 0.025 gives half alpha to three decimals,
        // and 0.5 gives full alpha.
        list.Value = 0.025f;
        Assert.Equal(0.5f, shadow.color.a, 3);
        list.Value = 0.5f;
        Assert.Equal(1f, shadow.color.a);
    }
}
