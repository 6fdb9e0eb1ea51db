/*
 * Checks the two singleton bases and the resource factories against the runtime's Resources
 * registry and scene. Singleton builds its instance once through a non-public constructor.
 * MonoSingleton looks in the scene first and creates an object only when none is found. The asset
 * factories cache by name, and GameObjectFactory pools copies of prefabs.
 */
using ElbeMex;
using UnityEngine;
using Xunit;

[Collection("unity runtime")]
public class SingletonAndFactoryTests
{
    class Settings : Singleton<Settings> { Settings() { } }
    class Open : Singleton<Open> { public Open() { } }
    class Manager : MonoSingleton<Manager> { }

    [Fact]
    public void ASingletonNeedsANonPublicConstructorAndIsMadeOnce()
    {
        Assert.Same(Settings.Instance, Settings.Instance);
        // A public constructor makes Instance throw, with exactly this message.
        Assert.Equal("Non-public ctot() not found!", Assert.Throws<System.Exception>(() => Open.Instance).Message);
    }

    [Fact]
    public void AMonoSingletonFindsItsObjectMakesOneWhenNoneAndWarnsOfTwo()
    {
        UnityRuntime.Clear();
        string log = UnityRuntime.Logged(() => Assert.Equal("Manager", Manager.Instance.name));
        // With the scene emptied, Instance makes a GameObject named after the type and logs that
        // it did.
        Assert.Contains("未找到单例Manager，已创建新的单例", log);
        Assert.Same(Manager.Instance, Manager.Instance);

        UnityRuntime.Clear();
        var placed = new GameObject("Placed").AddComponent<Manager>();
        Assert.Same(placed, Manager.Instance);

        UnityRuntime.Clear();
        var one = new GameObject("One").AddComponent<Manager>();
        new GameObject("Two").AddComponent<Manager>();
        // With two in the scene, it warns and returns the one added first.
        Assert.Contains("有不止一个", UnityRuntime.Logged(() => Assert.Same(one, Manager.Instance)));
    }

    [Fact]
    public void ResourceFactoriesLoadFromTheirFolderOnceEach()
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        Resources.Register("Pictures/L4Sprite", sprite);
        Resources.Register("Animator/L4Controller", new RuntimeAnimatorController());
        Resources.Register("Audio/L4Clip", AudioClip.Create("L4Clip", 1, 1, 44100, false));
        var sprites = new SpriteFactory();

        Assert.Same(sprite, sprites.GetSingleResource("L4Sprite"));
        // Registering a new sprite under the same path does not change the result, because the
        // first load is kept.
        Resources.Register("Pictures/L4Sprite", Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
        Assert.Same(sprite, sprites.GetSingleResource("L4Sprite"));
        Assert.Equal("L4Controller", new RuntimeAnimatorControllerFactory().GetSingleResource("L4Controller").name);
        Assert.Equal("L4Clip", new AudioClipFactory().GetSingleResource("L4Clip").name);
        // An unknown name gives null rather than throwing.
        Assert.Null(sprites.GetSingleResource("Missing"));
    }

    [Fact]
    public void TheGameObjectFactoryCopiesPrefabsAndReusesWhatIsPushedBack()
    {
        UnityRuntime.Clear();
        var prefab = new GameObject("L4Box");
        Resources.Register("Things/L4Box", prefab);
        // loadPath is the folder prefix, so "L4Box" resolves to "Things/L4Box".
        GameObjectFactory.Instance.loadPath = "Things/";

        var first = GameObjectFactory.Instance.GetItem("L4Box");
        var second = GameObjectFactory.Instance.GetItem("L4Box");
        Assert.Equal("L4Box(Clone)", first.name);
        Assert.NotSame(first, second);
        Assert.True(first.activeInHierarchy);

        // PushItem deactivates the object and parents it under the factory. The next GetItem hands
        // it back active, and with the pool empty again, the call after that makes a fresh clone.
        GameObjectFactory.Instance.PushItem("L4Box", first);
        Assert.False(first.activeSelf);
        Assert.Same(GameObjectFactory.Instance.transform, first.transform.parent);
        Assert.Same(first, GameObjectFactory.Instance.GetItem("L4Box"));
        Assert.True(first.activeSelf);
        Assert.NotSame(first, GameObjectFactory.Instance.GetItem("L4Box"));
    }
}
