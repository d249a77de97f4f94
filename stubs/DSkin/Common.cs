// Stand-in for the DSkin UI library (not to be had here): the enums and small types its forms and
// controls take, with the members this program sets.
namespace DSkin.Common
{
    /// <summary>圆角样式</summary>
    public enum RoundStyle
    {
        None,
        All,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>标题文字的显示方式</summary>
    public enum TextShowModes
    {
        None,
        Ordinary,
        Halo
    }

    /// <summary>下拉框调整大小的手柄位置</summary>
    public enum ResizeGridLocation
    {
        BottomRight,
        BottomLeft,
        TopRight,
        TopLeft
    }
}
