using ElreTec.Interfaces;

namespace ElreTec.View
{
    /// <summary>
    /// Drop-down body for choosing days that LibraryChart creates but does not show: days are
    /// chosen in LibrarySelect with DateSelect.
    /// </summary>
    public class MenuSelectDays : DropDown
    {
    }
}
