using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and steps it as the engine would.
public class SceneTest
{
    public SceneTest()
    {
        Engine.Reset();
        Random.InitState(1);
    }

    protected static void Steps(int count, params KeyCode[] held)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(0.02f, held);
        }
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"{actual} is not near {expected}");

    protected static T Add<T>(string name, Vector3 position, int layer = 0) where T : Component =>
        Scene.Make(name, position, null, layer).AddComponent<T>();
}
