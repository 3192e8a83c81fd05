/*
 * One questionnaire question parsed from XML; point defaults to "0" and choices to null.
 */
using UnityEngine;
using System.Collections.Generic;
public class QuestionClass{
    public string QuesContent = string.Empty;
    public bool is_choice;
    public bool is_single_choice;
    public string answer = string.Empty;
    public string point = "0";
    public List<string> choices;

}
