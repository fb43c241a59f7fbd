// Stand-in for the channel operator's SDK, which the game asks through SystemCaller for its switches,
// its mini-games, its events and billing: switches come from SystemCaller.txt beside the program,
// the calls print a line, DollGameAct answers with its own line of that file (DollGameAct=1), and
// billing answers unpaid unless a test sets pPayResult.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    private Dictionary<string, int> mSwitches = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "SystemCaller.txt"))
        .Select(line => line.Split('=')).ToDictionary(pair => pair[0].Trim(), pair => int.Parse(pair[1]));

    public bool pPayResult { get; set; }

    private int Switch([CallerMemberName] string name = null)
    {
        return mSwitches[name];
    }

    public int DollGameCtl() { return Switch(); }
    public int OSneeds_Function() { return Switch(); }
    public int EGneeds_Function() { return Switch(); }
    public int Customneeds_Function() { return Switch(); }
    public int MoreGame_Function() { return Switch(); }
    public int GameAct_Function() { return Switch(); }
    public int HolidayCtl() { return Switch(); }
    public int TouShu_Ctl() { return Switch(); }
    public int DropA_Function() { return Switch(); }
    public int FreeToyADCtl() { return Switch(); }

    public int DollGameAct()
    {
        Console.WriteLine("[SystemCaller] DollGameAct");
        return Switch();
    }

    public void MoreGameStart_Function()
    {
        Console.WriteLine("[SystemCaller] MoreGameStart_Function");
    }

    public void GameActStart_Function()
    {
        Console.WriteLine("[SystemCaller] GameActStart_Function");
    }

    public void OnEvent(string a, string b, string c)
    {
        Console.WriteLine("[SystemCaller] OnEvent " + a + " " + b + " " + c);
    }

    public void Pay(int giftId, Action<bool> onResult)
    {
        onResult(pPayResult);
    }
}
