namespace Ralsario.UI
{
    /// <summary>
    /// FreetrialController引用了Ralsario.UI命名空间，里面没有被用到的类；只为让这个命名空间存在
    /// </summary>
    internal class UINamespace
    {
    }
}
