/*
 * Checks the weekly timer control by running it on real forms through Futtat and comparing its
 * events and texts with DateTime.Now. Most schedule tests go through Szamol: one control is set so
 * its event is due in the current minute and a second is set one step off, and after the 3.5 s run
 * the counts must be (1, 0). PercElejen keeps that run inside a single minute, so a minute-based
 * schedule matches either for the whole run or not at all. The midnight test depends on a faked
 * host clock, and the clamping test needs no form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using myNETIdoIdozitHeti;
using Xunit;
using static myNETTests.Futtato;

namespace myNETTests;

public class IdozitHetiNETTests
{
    static readonly string[] Napnevek = { "Vasárnap", "Hétfő", "Kedd", "Szerda", "Csütörtök", "Péntek", "Szombat" };

    /// <summary>
    /// Maps DayOfWeek to 1..7 with Monday 1 and Sunday 7, the scale Napsorszam is asserted against:
    /// Sunday (0) gives 7 and Wednesday (3) gives 3.
    /// </summary>
    static int Napszam(DateTime most) => most.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)most.DayOfWeek;

    /// <summary>
    /// Next weekday on the same scale, so it always differs from today: 7 % 7 + 1 = 1 turns Sunday
    /// into Monday, and 3 gives 4.
    /// </summary>
    static int MasikNap(DateTime most) => Napszam(most) % 7 + 1;

    /// <summary>
    /// Waits out the last seconds of a minute, so values taken from the clock still match on the
    /// control's first ticks.
    /// </summary>
    static DateTime PercElejen()
    {
        // Returning at second 54 at the latest leaves about five seconds before the minute turns,
        // which is more than the 3.5 s guard used by Szamol.
        while (DateTime.Now.Second >= 55)
            Thread.Sleep(200);
        return DateTime.Now;
    }

    /// <summary>
    /// Runs two controls on one form for three seconds, the first set to fire now and the second
    /// not, and counts the event that feliratkoz subscribes on each.
    /// </summary>
    static (int, int) Szamol(Action<IdozitHetiNET, DateTime> illo, Action<IdozitHetiNET, DateTime> nemIllo,
        Action<IdozitHetiNET, EventHandler> feliratkoz)
    {
        var most = PercElejen();
        Form form = new();
        IdozitHetiNET a = new(), b = new() { Top = 30 };
        illo(a, most);
        nemIllo(b, most);
        int na = 0, nb = 0;
        feliratkoz(a, (s, e) => na++);
        feliratkoz(b, (s, e) => nb++);
        form.Controls.AddRange(new Control[] { a, b });
        // 3.5 s covers about three one-second ticks, so the (1, 0) expectations require an event
        // due this minute to fire once, not on every tick.
        Futtat(form, 3500);
        return (na, nb);
    }

    [Fact]
    public void LabelAndTextIdoShowTheCurrentTime()
    {
        Form form = new();
        IdozitHetiNET idozito = new() { Lefusson1sec = true };
        form.Controls.Add(idozito);
        string szoveg = null, cimke = null;
        DateTime most = default;
        idozito.Event1sec += (s, e) =>
        {
            most = DateTime.Now;
            szoveg = idozito.TextIdo;
            cimke = idozito.Controls[0].Text;
            form.Close();
        };
        Futtat(form, 5000);

        var kiirt = DateTime.ParseExact(szoveg, "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange((most - kiirt).TotalSeconds, 0, 1);
        Assert.Equal(szoveg, cimke);
    }

    [Fact]
    public void Event1secEverySecond()
    {
        Form form = new();
        IdozitHetiNET idozito = new() { Lefusson1sec = true };
        form.Controls.Add(idozito);
        var idopontok = new List<DateTime>();
        idozito.Event1sec += (s, e) =>
        {
            idopontok.Add(DateTime.Now);
            if (idopontok.Count == 4)
                form.Close();
        };
        Futtat(form, 8000);

        Assert.Equal(4, idopontok.Count);
        for (int i = 1; i < idopontok.Count; i++)
            Assert.InRange((idopontok[i] - idopontok[i - 1]).TotalSeconds, 0.5, 1.5);
    }

    [Fact]
    public void OrautEveryPercorautMinutesWhateverHetNapja()
    {
        // The firing control also gets another weekday, so the count of 1 shows that Oraut ignores
        // HetNapja; the other control's period misses the current minute, e.g. an odd minute with
        // 2, or minute 12 with 13.
        var szam = Szamol(
            (c, most) => { c.Lefussonoraut = true; c.Percoraut = most.Minute; c.HetNapja = MasikNap(most); },
            (c, most) => { c.Lefussonoraut = true; c.Percoraut = most.Minute % 2 == 1 ? 2 : most.Minute + 1; },
            (c, h) => c.Oraut += h);
        Assert.Equal((1, 0), szam);
    }

    [Fact]
    public void Event15percOnceInTheMinuteOfEltol15p()
    {
        // Minute 37 gives 7, whose quarter-hour marks 7, 22, 37 and 52 include now; the other
        // control gets 8, one minute later.
        var szam = Szamol(
            (c, most) => { c.Lefusson15p = true; c.Eltol15p = most.Minute % 15; },
            (c, most) => { c.Lefusson15p = true; c.Eltol15p = (most.Minute + 1) % 15; },
            (c, h) => c.Event15perc += h);
        Assert.Equal((1, 0), szam);
    }

    [Fact]
    public void Event60percOnceInTheMinuteOfOraperc()
    {
        // The modulo wraps minute 59 to 0, so the other control's minute stays in range.
        var szam = Szamol(
            (c, most) => { c.Lefusson60p = true; c.Oraperc = most.Minute; },
            (c, most) => { c.Lefusson60p = true; c.Oraperc = (most.Minute + 1) % 60; },
            (c, h) => c.Event60perc += h);
        Assert.Equal((1, 0), szam);
    }

    [Fact]
    public void EventfixidopontOnceAtFixidoOraFixidoPerc()
    {
        // Same minute but the next hour, wrapping 23 to 0.
        var szam = Szamol(
            (c, most) => { c.Lefussonfixidopont = true; c.FixidoOra = most.Hour; c.FixidoPerc = most.Minute; },
            (c, most) => { c.Lefussonfixidopont = true; c.FixidoOra = (most.Hour + 1) % 24; c.FixidoPerc = most.Minute; },
            (c, h) => c.Eventfixidopont += h);
        Assert.Equal((1, 0), szam);
    }

    [Fact]
    public void EventsStayOffWhenTheirSwitchesAreOff()
    {
        // The first control has every schedule matching now, Percoraut 1 included, but no switch
        // on; the second keeps its defaults, so any event from either is counted.
        var szam = Szamol(
            (c, most) => { c.Percoraut = 1; c.Eltol15p = most.Minute % 15; c.Oraperc = most.Minute; c.FixidoOra = most.Hour; c.FixidoPerc = most.Minute; },
            (c, most) => { },
            (c, h) => { c.Oraut += h; c.Event15perc += h; c.Event60perc += h; c.Eventfixidopont += h; c.Event1sec += h; });
        Assert.Equal((0, 0), szam);
    }

    [Fact]
    public void HetNapjaOtherDayBlocksAllButOrautAndTakesEffectWhenSet()
    {
        var most = PercElejen();
        Form form = new();
        // Every event due now, but on another weekday.
        IdozitHetiNET masnap = new()
        {
            Lefusson1sec = true, Lefusson15p = true, Lefusson60p = true, Lefussonfixidopont = true,
            Eltol15p = most.Minute % 15, Oraperc = most.Minute, FixidoOra = most.Hour, FixidoPerc = most.Minute,
            HetNapja = MasikNap(most),
        };
        // This control's filter matches today, so its first Event1sec gets through.
        IdozitHetiNET ma = new() { Lefusson1sec = true, HetNapja = Napszam(most), Top = 30 };
        int masnapSzam = 0, maSzam = 0;
        EventHandler szamol = (s, e) => masnapSzam++;
        masnap.Event1sec += szamol;
        masnap.Event15perc += szamol;
        masnap.Event60perc += szamol;
        masnap.Eventfixidopont += szamol;
        // Today's filter lets the first event through; another weekday set from its handler stops
        // the rest at once.
        ma.Event1sec += (s, e) =>
        {
            maSzam++;
            ma.HetNapja = MasikNap(DateTime.Now);
        };
        form.Controls.AddRange(new Control[] { masnap, ma });
        Futtat(form, 3500);

        // Zero even for Event1sec, which the other-weekday filter blocks along with the scheduled
        // events.
        Assert.Equal(0, masnapSzam);
        Assert.Equal(1, maSzam);
    }

    [Fact]
    public void NapnevAndNapsorszamAreSetAtLoad()
    {
        Form form = new();
        IdozitHetiNET idozito = new();
        form.Controls.Add(idozito);
        // Shown comes after Load, so the day values are already set when the form closes; they are
        // read once the loop has ended.
        form.Shown += (s, e) => form.Close();
        Futtat(form, 5000);

        var most = DateTime.Now;
        // Napnevek is indexed by DayOfWeek, with Sunday at 0.
        Assert.Equal(Napnevek[(int)most.DayOfWeek], idozito.Napnev);
        Assert.Equal(Napszam(most), idozito.Napsorszam);
    }

    [Fact]
    public void PropertiesClampToTheirRanges()
    {
        // Values below range clamp to the minimum, which is 1 for Percoraut and 0 for the others.
        IdozitHetiNET c = new() { Eltol15p = -1, Oraperc = -1, FixidoOra = -1, FixidoPerc = -1, Percoraut = 0, HetNapja = -1 };
        Assert.Equal((0, 0, 0, 0, 1, 0), (c.Eltol15p, c.Oraperc, c.FixidoOra, c.FixidoPerc, c.Percoraut, c.HetNapja));
        // Values above range clamp to the maximum, so the ranges are Eltol15p 0..14, Oraperc
        // 0..59, FixidoOra 0..23, FixidoPerc 0..59, Percoraut 1..59 and HetNapja 0..7.
        c = new() { Eltol15p = 15, Oraperc = 60, FixidoOra = 24, FixidoPerc = 60, Percoraut = 60, HetNapja = 8 };
        Assert.Equal((14, 59, 23, 59, 59, 7), (c.Eltol15p, c.Oraperc, c.FixidoOra, c.FixidoPerc, c.Percoraut, c.HetNapja));
    }

    /// <summary>
    /// Needs the test host's clock started on a Sunday early enough that this test loads the
    /// control before midnight wherever it runs in the suite; the README's test command starts it
    /// at 23:58:30 with faketime.
    /// </summary>
    [Fact]
    public void EventujnapAt0001OnceWithNapnevAndNapsorszamRefreshed()
    {
        Form form = new();
        // Monday only: the seconds start with Monday's first tick at 0:00, with Monday's day values.
        IdozitHetiNET idozito = new() { Lefusson1sec = true, HetNapja = 1 };
        form.Controls.Add(idozito);
        (string, int) betolteskor = default, ujnapkor = default, elsoMasodperckor = default;
        DateTime ujnapIdo = default, elsoMasodperc = default;
        int ujnapSzam = 0, masodpercSzam = 0;
        // Captures the day values at load time, which must still be Sunday's.
        idozito.Load += (s, e) => betolteskor = (idozito.Napnev, idozito.Napsorszam);
        idozito.Eventujnap += (s, e) =>
        {
            ujnapSzam++;
            ujnapIdo = DateTime.Now;
            ujnapkor = (idozito.Napnev, idozito.Napsorszam);
        };
        idozito.Event1sec += (s, e) =>
        {
            if (++masodpercSzam == 1)
                (elsoMasodperc, elsoMasodperckor) = (DateTime.Now, (idozito.Napnev, idozito.Napsorszam));
            // Keeps running two seconds past Eventujnap, so seconds after 0:01 are seen and a
            // repeated Eventujnap would be counted.
            if (ujnapSzam == 1 && (DateTime.Now - ujnapIdo).TotalSeconds > 2)
                form.Close();
        };
        // From 23:58:30 the new-day event is due about 150 s later, so the 200 s guard only ends a
        // run that never sees it.
        Futtat(form, 200000);

        Assert.Equal(("Vasárnap", 7), betolteskor);
        Assert.Equal(1, ujnapSzam);
        // Eventujnap is expected at 0:01, a minute after the first Monday second at 0:00.
        Assert.Equal((0, 1, DayOfWeek.Monday), (ujnapIdo.Hour, ujnapIdo.Minute, ujnapIdo.DayOfWeek));
        Assert.Equal(("Hétfő", 1), ujnapkor);
        Assert.Equal((0, 0, DayOfWeek.Monday), (elsoMasodperc.Hour, elsoMasodperc.Minute, elsoMasodperc.DayOfWeek));
        Assert.Equal(("Hétfő", 1), elsoMasodperckor);
    }
}
