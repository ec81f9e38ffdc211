namespace QuaralixLibs.EditorPlus
{
    /// <summary>
    /// Marks an array field to be shown as a reorderable list in the inspector.
    /// </summary>
    public class ReorderableAttribute : System.Attribute
    {
    }
}
