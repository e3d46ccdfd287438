/*
 * Supplies fixed user-facing texts as read-only properties. They cover the CRC mode descriptions,
 * an extra line for the faulty mode that starts with a line break so it can follow the default
 * description, and a notice to save the CAN configuration after reconnecting.
 */
namespace TorvoTo.JallaFen.App.Content
{
    /// <summary>
    /// Texts shown to the user
    /// </summary>
    public static class Resources
    {
        public static string Description_CrcModeDefaultDesc =>
            "Legacy: CRC over the data nibbles (SAE J2716 before 2010).\nRecommended: CRC over the data nibbles followed by a zero nibble (SAE J2716 2010 and later).";

        public static string Description_CrcModeFaultyDescAddition =>
            "\nFaulty: frames carry a wrong CRC, to test the error detection of the receiver.";

        public static string Message_SaveToEEPROMAfterReconnect =>
            "The CAN configuration was applied and the device was disconnected. Connect again and save the configuration to the EEPROM to keep it.";
    }
}
