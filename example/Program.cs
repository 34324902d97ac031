using System;
using System.Windows.Forms;
using myNETIdoIdozitHeti;
using myNETKilepDesign;

namespace myNETPelda;

/// <summary>
/// Hosts an IdozitHetiNET with every switch on and a WocButton that closes the form; each event
/// writes its name, TextIdo, Napnev and Napsorszam to the console.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Form form = new() { Text = "myNETPelda", ClientSize = new(240, 41) };
        IdozitHetiNET idozito = new()
        {
            Location = new(8, 8),
            Lefusson1sec = true,
            Lefussonoraut = true,
            Lefusson15p = true,
            Lefusson60p = true,
            Lefussonfixidopont = true,
        };
        WocButton kilep = new() { Location = new(177, 8), CloseParentFormOnClick = true };

        void Kiir(string esemeny) =>
            Console.WriteLine($"{esemeny} {idozito.TextIdo} {idozito.Napnev} {idozito.Napsorszam}");
        idozito.Event1sec += (s, e) => Kiir("Event1sec");
        idozito.Oraut += (s, e) => Kiir("Oraut");
        idozito.Event15perc += (s, e) => Kiir("Event15perc");
        idozito.Event60perc += (s, e) => Kiir("Event60perc");
        idozito.Eventfixidopont += (s, e) => Kiir("Eventfixidopont");
        idozito.Eventujnap += (s, e) => Kiir("Eventujnap");
        kilep.ButtonClick += (s, e) => Kiir("ButtonClick");

        form.Controls.Add(idozito);
        form.Controls.Add(kilep);
        Application.Run(form);
    }
}
