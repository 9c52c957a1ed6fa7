/*
 * Declares members that return the current CultureInfo, look one up from a code string, or set the
 * locale.
 */
using System;
using System.Globalization;

public interface ILocalize
{
    CultureInfo GetCurrentCultureInfo();
    CultureInfo GetCultureInfoByLangCode(String Code);
    void SetLocale(CultureInfo ci);
}
