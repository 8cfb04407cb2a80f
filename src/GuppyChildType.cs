/// <summary>
/// The kinds of widget a GuppyChild can be: an on/off toggle, a choice from a list, or a slider.
/// </summary>
public enum GuppyChildType
{
    Toggle,
    Selector,
    Slider
}
