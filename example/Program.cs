/*
 * Top-level statements build the scene once, then split each input line on spaces and let the
 * first word pick a GameScene call or a direct change to Application or Host. Blank lines are
 * skipped; any exception a command throws is printed and the loop goes on.
 */
using System;
using System.Globalization;

// The start: builds the scene, then reads one command a line until the input ends.
var scene = new GameScene();
Console.WriteLine("Commands: touch X Y, move X Y, release, click NAME, toggle NAME, wait SECONDS, ad finished|skipped|failed, online, offline, background, foreground, send OBJECT METHOD [ARG], show");
string line;
while ((line = Console.ReadLine()) != null)
{
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    // Invariant culture reads 0.5 the same under every locale; too few words throws
    // IndexOutOfRangeException, printed below.
    float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
    try
    {
        switch (w[0])
        {
            case "touch": scene.Touch(F(1), F(2)); break;
            case "move": scene.Move(F(1), F(2)); break;
            case "release": scene.Release(); break;
            case "click": scene.Click(w[1]); break;
            case "toggle": scene.Toggle(w[1]); break;
            case "wait": scene.Wait(F(1)); break;
            case "ad": scene.Ad(w[1]); break;
            case "online": UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "offline": UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable; break;
            case "background": UnityEngine.Host.Background(true); UnityEngine.Host.Frame(); break;
            case "foreground": UnityEngine.Host.Background(false); UnityEngine.Host.Frame(); break;
            case "send": scene.Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "show": Console.WriteLine(scene.Show()); break;
            default: Console.WriteLine("error: unknown command " + w[0]); break;
        }
    }
    catch (Exception e)
    {
        // Behaviour.Send calls scripts through reflection, which wraps their exceptions in
        // TargetInvocationException, hence the inner message first.
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}
