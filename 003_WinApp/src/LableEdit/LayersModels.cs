/*
 * Holds the layout of one label layer as plain mutable state. A LayersItem places a box by X, Y,
 * Width, Height, Rotate and Scale, and may point to a Text with typed content or a Media with an
 * image size. No property validates or converts anything: every getter returns exactly the backing
 * field last set.
 */
namespace WinApp.LableEdit;

public class LayersItem
{
    private double _height;
    private int _rotate;
    private double _scale;
    private Text _text;
    private double _width;
    private double _x;
    private double _y;
    /// <summary>
    /// _text and _media have no initialisers, so a new LayersItem has both null until a caller
    /// assigns them.
    /// </summary>
    private Media _media;
    public double Height
    {
        get => _height;
        set => _height = value;
    }

    public int Rotate
    {
        get => _rotate;
        set => _rotate = value;
    }

    public double Scale
    {
        get => _scale;
        set => _scale = value;
    }

    public Text Text
    {
        get => _text;
        set => _text = value;
    }

    public Media Media
    {
        get => _media;
        set => _media = value;
    }

    public double Width
    {
        get => _width;
        set => _width = value;
    }

    public double X
    {
        get => _x;
        set => _x = value;
    }

    public double Y
    {
        get => _y;
        set => _y = value;
    }
}

/// <summary>
/// Alignment, Bold and Italic are plain ints, so any value can be stored; nothing here limits them
/// to flags or a range.
/// </summary>
public class Text
{
    private int _alignment;
    private int _bold;
    private FieldType _field;
    private int _italic;
    private double _lineSpacing;
    private int _size;
    private string? _value;

    public int Alignment
    {
        get => _alignment;
        set => _alignment = value;
    }

    public int Bold
    {
        get => _bold;
        set => _bold = value;
    }

    public FieldType Field
    {
        get => _field;
        set => _field = value;
    }

    public int Italic
    {
        get => _italic;
        set => _italic = value;
    }

    public double LineSpacing
    {
        get => _lineSpacing;
        set => _lineSpacing = value;
    }

    public int Size
    {
        get => _size;
        set => _size = value;
    }

    public string? Value
    {
        get => _value;
        set => _value = value;
    }
}

public class Media
{
    private FieldType _field;
    /// <summary>
    /// ImageSize is a non-nullable string with no initialiser, so it reads null until set.
    /// </summary>
    private string _imageSize;

    public FieldType Field
    {
        get => _field;
        set => _field = value;
    }

    public string ImageSize
    {
        get => _imageSize;
        set => _imageSize = value;
    }
}
