using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The state that the screens share: progress, the tables read from SQLite and the round in play.
/// </summary>
public class TemDic : SimpleSingleton<TemDic>
{
    public int maxlevel;
    public int gold;
    //选择的关卡
    public string guan;
    //关卡、食物和顾客表
    public Dictionary<string, List<object>> guanka;
    public Dictionary<string, List<object>> foods;
    public List<ArrayList> gukes;
    public bool musicOn = true;
    //广告标记
    public string ad;
    public bool playad;
    public DateTime playtime;
    //本局
    public int Time;
    public List<Customer> customers;
    public List<Ingredients> ingredients = new List<Ingredients>();
    public int lifenum;
    public int foodIndex;
    public int fooddragIndex;
    public bool isShake;
}
