/*
 * A data record for one level's save state: unlock conditions as three index-aligned lists,
 * progress counts with their maxima, and status flags.
 */
using UnityEngine;

using System.Collections.Generic;

public class LevelInfoClass
{

    public string name;

    public List<string> ULlevel;
    public List<string> ULache;
    public List<bool> reachCond;

    public int eleNum;
    public int eleMax;
    public int formNum;
    public int formMax;
    public int acheNum;
    public int acheMax;
    public bool is_unlock;
    public bool cleared;
    public bool questioned;




}
