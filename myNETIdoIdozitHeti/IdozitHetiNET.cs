/*
 * Shows the current date and time in a label and raises scheduled events from a timer that ticks
 * once a second: every tick, every Percoraut minutes, at a set minute in each quarter hour, once
 * an hour at a set minute, once a day at a set hour and minute, and at 0:01 for a new day. On
 * load, and on the first tick of each new weekday, it stores the Hungarian day name, a weekday
 * number 1 to 7 with Sunday as 7, and the _esemenyenged flag derived from HetNapja. Every event
 * except Oraut and Eventujnap also needs that flag to be true. The Lefusson* flags switch the
 * events on, and the setters clamp the numeric settings into range. Each minute-based event stores
 * the time it last fired, so that the roughly sixty ticks within a matching minute raise it only
 * once.
 */
namespace myNETIdoIdozitHeti
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(IdozitHetiNET), "homokora16.bmp")]
    public partial class IdozitHetiNET : UserControl
    {
        /// <summary>
        /// Fires when the minute is a multiple of Percoraut, ignoring the weekday filter. With 5 it
        /// fires at :00, :05 … :55. With 7 it fires at :00, :07 … :56 and then :00 again, so the
        /// last gap of each hour is only 4 minutes.
        /// </summary>
        public event EventHandler Oraut;             //megadott percenként
        public event EventHandler Event15perc;      //15 perc
        public event EventHandler Event60perc;      //60 perc
        public event EventHandler Eventfixidopont;  //fix időpont
        public event EventHandler Event1sec;        //1 sec
        public event EventHandler Eventujnap;       //ujnap

        [Description("Nap neve. 0:00-kor frissül")]        
        [Category("Misc")]
        public string Napnev { get => _napnev; private set => _napnev = value; }
        
        [Description("Nap sorszáma. 0:00-kor frissül")]
        [Category("Misc")]
        public int Napsorszam { get => _napsorszam; private set => _napsorszam = value; }

        [Description("Dátum és idő")]
        [Category("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TextIdo
        {
            get { return _textIdo; }
            set
            {
                _textIdo = value;
                lblTimerTick.Text = _textIdo;   //label-en keresztül jelenitem meg a dátumot és időt
            }
        }

        [Description("Lefusson 15 percenként esemény. Bevitel: bool")]
        [Category("Misc")]
        [DefaultValue(false)]
        public bool Lefusson15p { get => _lefusson15p; set => _lefusson15p = value; }

        [Description("Lefusson 60 percenként esemény. Bevitel: bool")]
        [Category("Misc")]
        [DefaultValue(false)]
        public bool Lefusson60p { get => _lefusson60p; set => _lefusson60p = value; }

        [Description("Lefusson fix időpontban esemény. Bevitel: bool")]
        [Category("Misc")]
        [DefaultValue(false)]
        public bool Lefussonfixidopont { get => _lefussonfixidopont; set => _lefussonfixidopont = value; }

        [Description("Lefusson az oraut esemény. Megadott percenkét következik be az esemény. Bevitel: bool")]
        [Category("Misc")]
        [DefaultValue(false)]
        public bool Lefussonoraut { get => _lefussonoraut; set => _lefussonoraut = value; }

        [Description("Lefusson másodpercenként az esemény. Bevitel: bool")]
        [Category("Misc")]
        [DefaultValue(false)]
        public bool Lefusson1sec { get => _lefusson1sec; set => _lefusson1sec = value; }

        /// <summary>
        /// Matched as minute % 15 == Eltol15p. With the default 2 the event fires at :02, :17, :32
        /// and :47.
        /// </summary>
        [Description("Perceltolás a 15 percenkénti eseményhez. Bevitel: int, tartomány: 0-14")]
        [Category("Misc")]
        [DefaultValue(2)]
        public int Eltol15p { get => _eltol15p; set => _eltol15p = Math.Clamp(value, 0, 14); }

        /// <summary>
        /// The 60-minute event fires once each hour, in the minute equal to this value.
        /// </summary>
        [Description("Perceltolás a 60 percenkénti eseményhez. Bevitel: int, tartomány: 0-59")]
        [Category("Misc")]
        [DefaultValue(2)]
        public int Oraperc { get => _oraperc; set => _oraperc = Math.Clamp(value, 0, 59); }

        [Description("Fix időpont óra. Bevitel: int, tartomány: 0-23")]
        [Category("Misc")]
        [DefaultValue(6)]
        public int FixidoOra { get => _idopontOra; set => _idopontOra = Math.Clamp(value, 0,23); }

        [Description("Fix időpont perc. Bevitel: int, tartomány: 0-59")]
        [Category("Misc")]
        [DefaultValue(5)]
        public int FixidoPerc { get => _idopontPerc; set => _idopontPerc = Math.Clamp(value, 0, 59); }
        
        [Description("Oraut perc. (Megadott percenkét következik be az esemény) Bevitel: int, tartomány: 1-59")]
        [Category("Misc")]
        [DefaultValue(5)]
        public int Percoraut { get => _percoraut; set => _percoraut = Math.Clamp(value, 1, 59); }
        
        /// <summary>
        /// Uses the same 1–7 numbering as Napsorszam. For example, 3 enables the filtered events
        /// only on Wednesdays.
        /// </summary>
        [Description("Heti időzítés. Az Oraut kivétel! 0-Minden nap, 1-Hétfő ...7-Vasárnap. Bevitel: int, tartomány: 0-7")]
        [Category("Misc")]
        [DefaultValue(0)]
        public int HetNapja { 
            get => _hetinap;
            set {
                _hetinap = Math.Clamp(value, 0, 7);
                // Recompute at once so a new weekday setting takes effect without waiting for the
                // new day's refresh.
                Esemenyenged(DateTime.Now);               
            }            
        }

        private bool _lefusson15p;
        private bool _lefusson60p;
        private bool _lefussonfixidopont;
        private bool _lefussonoraut;
        private bool _lefusson1sec;

        private int _eltol15p = 2;          //alapból 2. perccel a 15p után elindul
        private int _oraperc = 2;           //alapból 2. perccel a 60p után elindul
        private int _idopontOra = 6;        //alapból hajnal 6:05 perc kor
        private int _idopontPerc = 5;       //alapból hajnal 6:05 perc kor
        private int _percoraut = 5;         //hány percenként következzen be az oraut esemény
        /// <summary>
        /// Stays true until Esemenyenged first runs, so a tick before Load or a HetNapja change
        /// passes the weekday filter.
        /// </summary>
        private bool _esemenyenged = true;  //a heti időzítés szerint engedélyezi az eseményeket
        private int _hetinap;
        private string _textIdo = "";       //ebbe megy bele a szöveg: dátum + időpont
        private string _napnev = "";

        /// <summary>
        /// These hold the time each event last fired, and null means it has not fired yet.
        /// Comparing against them turns a matching minute into a single event.
        /// </summary>
        private DateTime? _utolsoOrautIdopont;
        private DateTime? _utolso15pIdopont;
        private DateTime? _utolso60pIdopont;
        private DateTime? _utolsoFixIdopont;
        private DateTime? _utolsoUjNapIdopont;

        private int _napsorszam;

        public IdozitHetiNET()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps DayOfWeek, where Sunday is 0, onto 1–7 with Sunday as 7. It formats the long day
        /// name ("dddd") in the hu-HU culture and title-cases it, so the name starts with a capital
        /// letter.
        /// </summary>
        private void Napszamnev(DateTime most)
        {            
            int napszam = (int)most.DayOfWeek;
            Napsorszam = napszam == 0 ? 7 : napszam;
            CultureInfo hu = new CultureInfo("hu-HU");
            Napnev = hu.TextInfo.ToTitleCase(most.ToString("dddd", hu));
        }

        /// <summary>
        /// Sets the flag when HetNapja is 0 or equals today's 1–7 number. For example, HetNapja 3
        /// gives true on Wednesday (3) and false on Thursday (4).
        /// </summary>
        private void Esemenyenged(DateTime most)
        {
            int napszam = (int)most.DayOfWeek;
            if (napszam == 0) napszam = 7;
            _esemenyenged = HetNapja == 0 || HetNapja == napszam;
        }

        /// <summary>
        /// Sets the day values at load so they are valid before the first tick.
        /// </summary>
        private void IdozitHetiNET_Load(object sender, EventArgs e)
        {            
            DateTime most = DateTime.Now;

            Napszamnev(most);
            Esemenyenged(most);            
        }

        /// <summary>
        /// The day values and the filter are refreshed before the event checks, so on the first
        /// tick of a new day the filtered events already use that day's weekday.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime most = DateTime.Now;

            TextIdo = most.ToString("yyyy.MM.dd HH:mm:ss"); //label-en keresztül jelenitem meg a dátumot és időt

            // The day name, weekday number and weekday filter follow the weekday from the first
            // tick of a new day, 0:00 or the first one after the computer wakes, even when no tick
            // falls in 0:01.
            if (Napsorszam != (most.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)most.DayOfWeek))
            {
                Napszamnev(most);
                Esemenyenged(most);
            }

            #region 1sec-es esemény
            // This event has no last-time check, so it fires on every tick while it is enabled and
            // the filter passes.
            if (Lefusson1sec && _esemenyenged)              
            {
                Event1sec?.Invoke(this, EventArgs.Empty);
            }
            #endregion

            #region Új nap esemény (lefut 0:01-kor)
            // The date check lets the new-day event fire only on the first tick inside 0:01. A day
            // with no tick during that minute gets no Eventujnap.
            if (most.Hour == 0 && most.Minute == 1)
            {
                if (!_utolsoUjNapIdopont.HasValue ||
                    _utolsoUjNapIdopont.Value.Date != most.Date)
                {
                    _utolsoUjNapIdopont = most;
                    Napszamnev(most);
                    // Repeats the refresh at the top of the tick, which has already set the day
                    // values and the filter on the new day's first tick.
                    Esemenyenged(most);
                    Eventujnap?.Invoke(this, EventArgs.Empty);
                }
            }
            #endregion

            #region Oraut esemény (perc-enként)
            // Percoraut is clamped to at least 1, so the modulo never divides by zero.
            if (Lefussonoraut && most.Minute % Percoraut == 0)  
            {
                // Only the hour and minute are compared, which is enough to tell this matching
                // minute apart from the previous firing within the same schedule.
                if (_utolsoOrautIdopont == null ||
                    (_utolsoOrautIdopont.Value.Hour != most.Hour ||
                     _utolsoOrautIdopont.Value.Minute != most.Minute))
                {
                    _utolsoOrautIdopont = most;
                    Oraut?.Invoke(this, EventArgs.Empty);
                }
            }
            #endregion

            #region 15 perces esemény
            // Example: with Eltol15p 2, at 10:17 the expression 17 % 15 gives 2, so the event
            // fires once, and the later ticks in 10:17 find the same hour and minute stored.
            if (Lefusson15p && _esemenyenged && most.Minute % 15 == Eltol15p)
            {
                if (!_utolso15pIdopont.HasValue ||
                    (_utolso15pIdopont.Value.Hour != most.Hour ||
                     _utolso15pIdopont.Value.Minute != most.Minute))
                {
                    _utolso15pIdopont = most;
                    Event15perc?.Invoke(this, EventArgs.Empty);
                }
            }
            #endregion

            #region 60 perces esemény
            // The duplicate check compares only the hour, because the minute test already limits
            // firing to one minute per hour.
            if (Lefusson60p && _esemenyenged && most.Minute == Oraperc)
            {
                if (!_utolso60pIdopont.HasValue || 
                    (_utolso60pIdopont.Value.Hour != most.Hour))
                {
                    _utolso60pIdopont = most;
                    Event60perc?.Invoke(this, EventArgs.Empty);
                }
            }
            #endregion

            #region fix időpontos esemény
            // Firing is limited to once per calendar date: the date stored from the first tick in
            // FixidoOra:FixidoPerc blocks the remaining ticks of that minute.
            if (Lefussonfixidopont && _esemenyenged &&
                most.Hour == FixidoOra && most.Minute == FixidoPerc &&
                (!_utolsoFixIdopont.HasValue || _utolsoFixIdopont.Value.Date != most.Date))
            {
                _utolsoFixIdopont = most;
                Eventfixidopont?.Invoke(this, EventArgs.Empty);
            }
            #endregion
        }
    }
}
