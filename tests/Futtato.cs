using System.Windows.Forms;
using Xunit;

// The controls share one X display and their timers tick on the thread that runs the form.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace myNETTests;

internal static class Futtato
{
    /// <summary>
    /// Runs the form as a program does; a guard timer closes it after the given time unless a
    /// handler has closed it first.
    /// </summary>
    public static void Futtat(Form form, int ezredmasodperc)
    {
        using Timer orzo = new() { Interval = ezredmasodperc };
        orzo.Tick += (s, e) => form.Close();
        orzo.Start();
        Application.Run(form);
    }
}
