namespace ElreTec.View
{
    /// <summary>
    /// The bar beside a device's level column in RealtimeMultiple: its height is the level at
    /// which the last alarm e-mail was sent (0 after a reset), drawn and hovered like the level
    /// column itself.
    /// </summary>
    public class AlarmColumn : StackedColumn
    {
    }
}
