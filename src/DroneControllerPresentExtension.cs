/*
 * Casts a DroneController.Present value to its underlying integer.
 */
using VelmeTo;

public static class DroneControllerPresentExtension
{
    public static int ToInt(this DroneController.Present present){
        return (int)present;
    }
}
