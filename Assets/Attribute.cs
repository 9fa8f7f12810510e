/*
 * Declares two property attributes for Unity fields: one stores a function name and a search word,
 * the other a format string.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ListPrefabsAttribute : PropertyAttribute
{
    public readonly string function, searchWord;

    public ListPrefabsAttribute(string function, string searchWord)
    {
        this.function = function;
        this.searchWord = searchWord;
    }
}

public class ShowOnlyAttribute : PropertyAttribute
{
    public readonly string formatting;

    public ShowOnlyAttribute()
    {
        // Parameterless use falls back to this fixed format.
        formatting = "0.0000f";
    }

    public ShowOnlyAttribute(string formatting)
    {
        this.formatting = formatting;
    }
}
