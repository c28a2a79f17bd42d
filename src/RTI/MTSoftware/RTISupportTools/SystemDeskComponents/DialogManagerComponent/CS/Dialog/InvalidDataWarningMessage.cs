/*
 * Builds an ErrorMessage tagged with this component's module name and fixed module and message
 * numbers, carrying the caller's text as a parameter.
 */
using torneTec.SystemDesk.Components.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.DialogManager.Messages
{
    internal class InvalidDataWarningMessage : ErrorMessage
    {
        internal InvalidDataWarningMessage(string messageText)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = 91;
            SubModuleNumber = 200;
            MessageCode = 1000;
            AddParameter(messageText);
        }
    }
}
