// Stands in for the phone app that embeds Unity and the game.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Stands in for the phone app that embeds the game. It receives every message the game sends
/// (NativeManager's callApp on Android), keeps and prints it, and answers as the app would: the
/// entry type with CallBackEnter (or CallBackRouteEnter for a deep link), every lock query with
/// "not bought", and get_unity_quit ends the game. Others are left unanswered. Answers arrive with
/// Deliver, after the frame, as the app's calls into Unity do.
/// </summary>
public class PhoneApp
{
    /// <summary>Every message received, in order.</summary>
    public List<JsonData> Messages { get; } = new List<JsonData>();

    /// <summary>The cate_id get_app_enter_type is answered with; null leaves it unanswered.</summary>
    public string EnterCate;

    /// <summary>With an item id, the entry is the deep link CallBackRouteEnter to that item.</summary>
    public string RouteItem;

    /// <summary>Where each message and answer is printed; null prints nothing.</summary>
    public TextWriter Out;

    public bool QuitAsked { get; private set; }

    private readonly Queue<Action> answers = new Queue<Action>();

    /// <summary>Makes the platform Android and receives the game's messages.</summary>
    public void Install()
    {
        StandIn.Platform = RuntimePlatform.Android;
        StandIn.Activity = Receive;
    }

    void Receive(string method, object[] args)
    {
        string content = (string)args[0];
        JsonData msg = JsonMapper.ToObject(content);
        Messages.Add(msg);
        if (Out != null) Out.WriteLine("game -> app: " + content);
        switch (TypeOf(msg))
        {
            case "get_app_enter_type":
                if (EnterCate == null) break;
                if (RouteItem == null)
                    Later(msg, "CallBackEnter", "{\"data\":{\"cate_id\":\"" + EnterCate + "\"}}");
                else
                    Later(msg, "CallBackRouteEnter", "{\"data\":{\"cate_id\":\"" + EnterCate + "\",\"sce_id\":\"0\",\"unit_id\":\"0\",\"item_id\":\"" + RouteItem + "\"}}");
                break;
            case "get_one_lock_status":
                Later(msg, null, "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"fail\"}}");
                break;
            case "get_all_lock_status":
                Later(msg, null, "{\"type\":\"cb_get_all_lock_status\",\"data\":{\"sec_list\":[]}}");
                break;
            case "get_unity_quit":
                QuitAsked = true;
                break;
        }
    }

    void Later(JsonData msg, string func, string json)
    {
        answers.Enqueue(() => Answer(msg, json, func));
    }

    /// <summary>Hands the game the answers waiting since the last call.</summary>
    public void Deliver()
    {
        while (answers.Count > 0 && !QuitAsked) answers.Dequeue()();
    }

    /// <summary>The messages of that type, in order.</summary>
    public List<JsonData> Sent(string type)
    {
        return Messages.FindAll(m => TypeOf(m) == type);
    }

    /// <summary>Answers a message now: SendMessage(json) to its obj_name / func_name (or func); the
    /// older messages name them goName / funcName.</summary>
    public void Answer(JsonData msg, string json, string func = null)
    {
        bool older = !msg.ContainsKey("obj_name");
        string objName = (string)msg[older ? "goName" : "obj_name"];
        func = func ?? (string)msg[older ? "funcName" : "func_name"];
        if (Out != null) Out.WriteLine("app -> game: " + objName + "." + func + " " + json);
        GameObject.Find(objName).SendMessage(func, json);
    }

    static string TypeOf(JsonData msg)
    {
        return msg.IsObject && msg.ContainsKey("type") ? (string)msg["type"] : null;
    }
}
