/*
 * For each command-line argument, in order, a ValueObject with that name joins the pool and its
 * dialog is shown. The program prints the DialogResult, then the module name and parameters of
 * each message that Validate gives for that element. The ports are connected before the component
 * starts. With no arguments only Start and DeleteViewModels run.
 */
using System;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.Pool;
using torneTec.SystemDesk.DialogFoundationWPF.ViewModelBase;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;

namespace torneTec.SystemDesk.HostExample
{
    /// <summary>
    /// Does the host's part: connects a pool and a validation manager, starts the DialogManagerComponent
    /// and opens the dialog of a ValueObject named after each argument.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var pool = new ElementPool();
            MultiPort<IPoolDialogHelper>.Connect(pool);
            MultiPort<IValidationManager>.Connect(new ValidationManager());
            var component = new DialogManagerComponent();
            component.Start();

            var dialogManager = component.PpDialogManager.DialogManager;
            foreach (var name in args)
            {
                var element = new ValueObject { Name = name };
                pool.Add(element);
                // As the tests expect, an empty argument gives Cancel and one message, printed as
                // "'': Cancel" and then an indented line beginning "ValueObject:".
                Console.WriteLine("'" + name + "': " + dialogManager.ShowDialog(element));
                foreach (var message in ((IDialogManagerWPF)dialogManager).Validate(element))
                {
                    Console.WriteLine("    " + message.Message.ModuleName + ": " + string.Join(" ", message.Message.Parameters));
                }
            }
            dialogManager.DeleteViewModels();
        }
    }
}
