/*
 * Field-only formula record; readSaveXml sets is_gotten when a saved formula name equals hint.
 */
using UnityEngine;

public class FormulaClass  {

    public string input_one;
    public string input_two;
    public string output;

    public string quote;
    public string hint;

    public bool is_gotten;
}
