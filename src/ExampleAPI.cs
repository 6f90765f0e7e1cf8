/*
 * Small sample types for hot-updated C# that calls into the host. ExampleAPI and GenericExample<T>
 * write messages through JEngine's Log.Print. GTest<T> and JSONTest only hold data.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using JEngine.Core;

/// <summary>
/// 带有资源的C#脚本热更新的例子
/// </summary>
public class ExampleAPI : MonoBehaviour
{
    /// <summary>
    /// Virtual, so a subclass can override it.
    /// </summary>
    public virtual void ExampleMethod()
    {
        Log.Print("ExampleAPI::ExampleMethod");
    }
}

public class GenericExample<T> : MonoBehaviour
{
    public void LogTest()
    {
        Log.Print("GenericExample::LogTest, and the type of T is " + typeof(T).FullName);
    }
}
public class GTest<T>
{
    public int a;
    public T b;

    public override string ToString()
    {

        return $"a={a},b={b}";
    }
}
public class JSONTest
{
    public int a;
    public float b;
    public double c;
    public bool d;
    public string e;
}
