using System;
using System.IO;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    public static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    public static StringWriter Log()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        return log;
    }
}
