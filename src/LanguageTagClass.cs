/*
 * One text tag's strings per language; GlobleV.getSystemLang picks one using Language.
 */
using UnityEngine;

public class LanguageTagClass {

    public string TagName;
    public string SimChi;
    public string TraChi;
    public string Nip;
    public string Eng;
}
