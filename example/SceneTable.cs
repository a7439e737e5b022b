// The scenes, in place of Unity's scene files: for each scene name, the components it holds and
// the links and values its file would give them; EngineHost.Make fills the rest with placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Links = System.Collections.Generic.Dictionary<string, object>;

/// <summary>
/// Builds each scene's components when Unity reports it loaded; parts holds only the components of
/// the scene last built.
/// </summary>
public static class SceneTable
{
    /// <summary>The components the host made for the scene shown.</summary>
    public static readonly List<Component> parts = new List<Component>();
    static bool registered;

    public static void Register()
    {
        // A second subscription would build every scene twice and list each component twice in
        // parts.
        if (registered) return;
        registered = true;
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    static T Make<T>(Func<T, Links> links = null) where T : Component
    {
        // Only parts made here go into parts; those made by EngineHost.Make directly, such as the
        // dials and Stage06's input dials, stay out and are reached through the links of their
        // owners.
        T part = EngineHost.Make(links);
        parts.Add(part);
        return part;
    }

    // Dials whose sprites cycle through the given count.
    static List<SpriteController> Dials(int count, int sprites)
    {
        List<SpriteController> dials = new List<SpriteController>();
        // The links lambda ignores the dial it gets, so every dial gets the same sprite count.
        for (int i = 0; i < count; i++) dials.Add(EngineHost.Make<SpriteController>(s => new Links { ["sprite"] = sprites }));
        return dials;
    }

    static void Build(string name)
    {
        // Cleared first, so a part of the previous scene is never found in this one.
        parts.Clear();
        switch (name)
        {
            case "Title":
                Make<TitleManager>(t => new Links { ["block"] = true, ["titleback"] = true, ["actpackage.rate"] = 10 });
                Make<TitleBoku>();
                Make<Review>();
                break;
            case "Openning":
                Make<Openning>(o => new Links { ["oplabels"] = 6, ["backobj"] = 3 });
                break;
            case "Select":
                Make<SelectManager>(s => new Links { ["open"] = 8, ["notopen"] = 8, ["stagecols"] = 8 });
                break;
            case "Stage01":
                Manager01 m1 = Make<Manager01>(m => new Links { ["st01up.keyobj.sprite"] = 4, ["st01up.boxinmama"] = true });
                // The manager is made first so the keypad can link to it and bind okevent to the
                // manager's method.
                Make<InputSt01>(i => new Links { ["mana"] = m1, ["okevent"] = (UnityAction)m1.InputAfter });
                break;
            case "Stage02":
                Make<Manager02>();
                Make<InputSt02>();
                break;
            case "Stage03":
                Manager03 m3 = Make<Manager03>(m => new Links { ["st03up.keyobj.sprite"] = 4, ["st03up.potwaters"] = 3 });
                Make<InputSt03>(i => new Links { ["mana"] = m3, ["okevent"] = (UnityAction)m3.BoxInputAfter });
                break;
            case "Stage04":
                Manager04 m4 = Make<Manager04>();
                Make<InputBtnSt04>(i => new Links { ["mana"] = m4, ["okevent"] = (UnityAction)m4.InputFrogBtnAfter });
                Make<InputHighSt04>(i => new Links { ["okevent"] = (UnityAction)m4.FrogHighInputAfter, ["btns"] = 5, ["btncols"] = 5 });
                break;
            case "Stage05":
                Manager05 m5 = Make<Manager05>(m => new Links
                {
                    ["st05.projector"] = 4, ["st05.bluelight"] = 4, ["st05up.projector"] = 4, ["st05up.bluelight"] = 4, ["st05up.statues"] = 5,
                });
                Make<InputSt05>(i => new Links { ["mana"] = m5, ["okevent"] = (UnityAction)m5.InputAfter, ["btn"] = 5, ["btncols"] = 5 });
                Make<St05_Input>(i => new Links { ["answer_text"] = new[] { "42130" }, ["input_max"] = 5, ["autocheck"] = true, ["display_num"] = 5 });
                break;
            case "Stage06":
                // The two input dials are made inside the manager's links so their clear and faild
                // events can bind to this manager's methods; tests reach them through its st06
                // field.
                Make<Manager06>(m => new Links
                {
                    ["st06.st06_input_01"] = EngineHost.Make<St06_Input_01>(d => new Links
                    {
                        ["clear"] = (UnityAction)m.InputClear01, ["faild"] = (UnityAction)m.InputFaild01,
                        ["input_objs"] = 3, ["answer_text"] = new[] { "102" }, ["input_max"] = 4,
                    }),
                    ["st06.st06_input_02"] = EngineHost.Make<St06_Input_02>(d => new Links
                    {
                        ["clear"] = (UnityAction)m.InputClear02, ["faild"] = (UnityAction)m.InputFaild02,
                        ["input_objs"] = 3, ["answer_text"] = "201", ["input_max"] = 4,
                    }),
                });
                break;
            case "Stage07":
                Make<InputSt07>(i => new Links { ["btnnums"] = Dials(4, 4), ["btncols"] = 4 });
                break;
            case "Stage08":
                Make<Manager08>(m => new Links { ["st08up.syukicard"] = true });
                break;
            case "Ending": Make<Ending>(); break;
            case "Result": Make<Result>(); break;
            case "OpeningManager": Make<OpeningManager>(); break;
            case "NormalEndManager": Make<NormalEndManager>(); break;
            case "NormalEnd": Make<NormalEnd>(o => new Links { ["frames"] = 2 }); break;
            case "TrueEnd": Make<TrueEnd>(o => new Links { ["frames"] = 3 }); break;
            case "HalfEnd": Make<HalfEnd>(o => new Links { ["texts"] = 4 }); break;
            default:
                // ScenesTests expects this text for a name with no case here, such as Stage11.
                Console.WriteLine("scene " + name + " is not here");
                break;
        }
    }
}
