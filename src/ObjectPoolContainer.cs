/// <summary>
/// Wraps one pooled item with a Used flag that only Consume and Release change.
/// </summary>
public class ObjectPoolContainer<T>
{
    public T Item
    {
        get;
        set;
    }

    public bool Used
    {
        get;
        private set;
    }

    public void Consume()
    {
        Used = true;
    }

    public void Release()
    {
        Used = false;
    }
}
