/*
 * Exercises small components under the frame-stepping engine. It covers an Effect's
 * self-destruction, random starts for mine animations, explosion decals placed by a downward ray,
 * a label that keeps its world pose under a turning parent, recursive layer setting and a few UI
 * widgets. Each test builds its objects in code, keeping them inactive where fields must be set
 * before the component starts, then steps frames and checks state.
 */
using FastDecals;
using Tanks.Effects;
using Tanks.Extensions;
using Tanks.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests : World
{
    /// <summary>
    /// Compares floats within 0.001 so that Assert.Equal can compare arrays of computed values.
    /// </summary>
    class FloatNear : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float x, float y)
        {
            return System.Math.Abs(x - y) < 1e-3f;
        }

        public int GetHashCode(float value)
        {
            // A constant hash puts every value in one bucket, so only the tolerant Equals decides.
            return 0;
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static Effect PlaceEffect(bool autoDestroy)
    {
        GameObject root = new GameObject("Explosion");
        // The root stays inactive until the children and m_AutoDestroy are in place, so the Effect
        // starts with all of them.
        root.SetActive(false);
        Child(root, "Smoke").AddComponent<ParticleSystem>().duration = 2;
        AudioClip clip = new AudioClip();
        clip.length = 3;
        Child(root, "Boom").AddComponent<AudioSource>().clip = clip;
        Effect effect = root.AddComponent<Effect>();
        Set(effect, "m_AutoDestroy", autoDestroy);
        root.SetActive(true);
        return effect;
    }

    [Fact]
    public void EffectDestroysItselfAfterItsLongestClip()
    {
        Effect effect = PlaceEffect(true);
        Assert.True(effect.GetComponentsInChildren<ParticleSystem>()[0].isPlaying);
        // The clip of length 3 outlasts the particles of length 2 and sets the lifetime: the
        // effect survives 179 frames and is gone at frame 180.
        Frames(179);
        Assert.True(effect != null);
        Frames(1);
        // A destroyed object compares equal to null through UnityEngine.Object's == operator, even
        // though the reference itself is unchanged.
        Assert.True(effect == null);

        Effect kept = PlaceEffect(false);
        // Without m_AutoDestroy the effect remains long after its clip has ended.
        Frames(400);
        Assert.True(kept != null);
    }

    static Animator PlaceMine()
    {
        GameObject mine = new GameObject("Mine");
        Animator animator = mine.AddComponent<Animator>();
        mine.AddComponent<MineTimer>();
        return animator;
    }

    [Fact]
    public void MineTimersStartTheirAnimationsAtRandomPoints()
    {
        Animator[] mines = { PlaceMine(), PlaceMine() };
        Frames(1);
        float[] times = new float[mines.Length];
        for (int i = 0; i < mines.Length; i++)
        {
            // Each Animator records the calls it receives in told. The single entry is split on
            // spaces: the first word is the call and the fourth is its start point.
            string[] played = Assert.Single(mines[i].told).Split(' ');
            Assert.Equal("Play", played[0]);
            times[i] = float.Parse(played[3]);
            Assert.InRange(times[i], 0f, 1f);
        }
        // The two mines get different start points, so the value is drawn for each mine
        // separately.
        Assert.NotEqual(times[0], times[1]);
    }

    [Fact]
    public void ExplosionDecalDrawsOnTheGroundBelowAndNothingOnAMiss()
    {
        FastDecalsAtlasRenderer renderer = new GameObject("Decals").AddComponent<FastDecalsAtlasRenderer>();
        GameObject ground = new GameObject("Ground");
        ground.layer = 8;
        ground.transform.position = new Vector3(0, 1, 0);
        ground.AddComponent<Collider>();

        GameObject hit = new GameObject("Hit");
        hit.SetActive(false);
        hit.transform.position = new Vector3(3, 6, 4);
        LayerMask mask = new LayerMask();
        // 1 << 8 = 256 selects only layer 8, which is the ground's layer.
        mask.value = 1 << 8;
        Set(hit.AddComponent<ExplosionDecal>(), "RayMask", mask);
        hit.SetActive(true);
        GameObject miss = new GameObject("Miss");
        miss.AddComponent<ExplosionDecal>();
        Frames(1);

        FastDecalsAtlasRenderer.Decal decal = Assert.Single(renderer.drawn);
        // The decal keeps the hit point's x and z and sits at the ground's height 1 plus 0.05.
        Assert.Equal(new[] { 3f, 1.05f, 4f }, new[] { decal.position.x, decal.position.y, decal.position.z }, new FloatNear());
        Assert.InRange(decal.size, 2f, 3f);
    }

    [Fact]
    public void DirectionControlKeepsItsWorldRotationAndOffsetWhileTheParentTurns()
    {
        GameObject tank = new GameObject("Tank");
        GameObject label = Child(tank, "Label");
        label.transform.localPosition = new Vector3(0, 2, 1);
        label.transform.localRotation = Quaternion.Euler(0, 30, 0);
        label.AddComponent<UIDirectionControl>();
        Frames(1);

        // Without the control, the turned parent would carry the label to (6, 2, 5) with 120
        // degrees of yaw. The control holds it at 30 degrees and at (5, 2, 6), which is the tank's
        // new position plus the first offset (0, 2, 1).
        tank.transform.rotation = Quaternion.Euler(0, 90, 0);
        tank.transform.position = new Vector3(5, 0, 5);
        Frames(1);
        // 57.29578 is 180 / π, which turns the radians from ToEuler into degrees.
        Vector3 angles = label.transform.rotation.ToEuler() * 57.29578f;
        Vector3 position = label.transform.position;
        Assert.Equal(new[] { 0f, 30f, 0f, 5f, 2f, 6f }, new[] { angles.x, angles.y, angles.z, position.x, position.y, position.z }, new FloatNear());
    }

    [Fact]
    public void SetLayerRecursivelyReachesInactiveDescendants()
    {
        GameObject root = new GameObject("Root");
        GameObject hidden = Child(root, "Hidden");
        hidden.SetActive(false);
        GameObject deep = Child(hidden, "Deep");
        // The inactive child and that child's own child are reached as well.
        root.SetLayerRecursively(9);
        Assert.Equal(new[] { 9, 9, 9 }, new[] { root.layer, hidden.layer, deep.layer });
    }

    [Fact]
    public void Widgets()
    {
        ItemNewMarker marker = new GameObject("New").AddComponent<ItemNewMarker>();
        // Force-hide wins over Show(true).
        marker.SetForceHide(true);
        marker.Show(true);
        Assert.False(marker.gameObject.activeSelf);

        GameObject development = new GameObject("Dev");
        development.AddComponent<DevelopmentObject>();
        Frames(1);
        Assert.False(development.activeSelf);

        GameObject row = new GameObject("Row");
        CanvasGroup group = row.AddComponent<CanvasGroup>();
        UiUpgradeItem item = row.AddComponent<UiUpgradeItem>();
        Set(item, "CanvasGroup", group);
        // Alpha stays 0 for 29 frames, is about 1/15 ≈ 0.067 at frame 30 and reaches 1 by frame
        // 45. That fits a 0.5 delay of 30 frames followed by a 15-frame fade.
        item.StartAppear(0.5f);
        Frames(29);
        Assert.Equal(0f, group.alpha);
        Frames(1);
        Assert.InRange(group.alpha, 0.06f, 0.07f);
        Frames(15);
        Assert.Equal(1f, group.alpha);

        int a = 1, b = 2;
        Utils.Swap(ref a, ref b);
        Assert.Equal(new[] { 2, 1 }, new[] { a, b });
    }
}
