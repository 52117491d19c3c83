/*
 * Stores the selected vehicle in one static, process-wide field.
 */
namespace UI
{
    public class Lobby
    {
        public static int SelectedVehicle;
    }
}
