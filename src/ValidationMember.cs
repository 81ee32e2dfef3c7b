/*
 * Static checks for signup fields. ID and password must be ASCII letters or digits within fixed
 * lengths, and names also allow Hangul syllables. Emails first have their domain turned into ASCII
 * with IdnMapping and are then matched against a pattern.
 */
using System.Net.Mail;
using System.Text.RegularExpressions;
using System;
using System.Globalization;

public class ValidationMember : Singleton<ValidationMember> 
{
	public static int minLength_ID = 2;
	public static int maxLength_ID = 12;
	public static int minLength_pass = 6;
	public static int maxLength_pass = 12;
	public static int minLength_name = 2;
	public static int maxLength_name = 20;
	
	/// <summary>
	/// Patterns are built once at type initialization, so changing the length fields later does not
	/// affect them; with the ID limits "ab" passes, while "a" and 13 characters fail.
	/// </summary>
	private static Regex regex_id = new Regex("^[A-Za-z0-9]{" + minLength_ID + "," + maxLength_ID + "}$");
	private static Regex regex_pass = new Regex("^[A-Za-z0-9]{" + minLength_pass + "," + maxLength_pass + "}$");
	private static Regex regex_name = new Regex("^[a-zA-Z0-9가-힣]{" + minLength_name + "," + maxLength_name + "}$");
	private static Regex regex_email = new Regex(@"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])" +
                      @"*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$", RegexOptions.IgnoreCase);

	/// <summary>
	/// Set by DomainMapper during Regex.Replace and cleared at each IsValidEmail call; being
	/// static, concurrent calls share it.
	/// </summary>
	private static bool emailInvalid = false;
	
	public static bool IsValidID(string _str)
	{
		if( String.IsNullOrEmpty(_str) )
		{return false;}
		else if( regex_id.IsMatch(_str) )
		{return true;}

		return false;
	}

	public static bool IsValidPass(string _str)
	{
		if( String.IsNullOrEmpty(_str) )
		{return false;}
		else if( regex_pass.IsMatch(_str) )
		{return true;}
		
		return false;	
	}

	public static bool IsValidName(string _str)
	{
		if( String.IsNullOrEmpty(_str) )
		{return false;}
		else if( regex_name.IsMatch(_str) )
		{return true;}

		return false;
	}

	public static bool IsValidEmail(string _str)
    {
		emailInvalid = false;
		
		if( String.IsNullOrEmpty(_str) )
		{return false;}
		
		try 
		{
			// The pattern starts at the first '@' and takes the rest of the string, so only the
			// domain goes through DomainMapper.
			_str = Regex.Replace(_str, @"(@)(.+)$", new MatchEvaluator(DomainMapper),RegexOptions.None);
		} 
		catch (Exception) 
		{return false;}

		if (emailInvalid)
		{return false;}

		try 
		{
			return regex_email.IsMatch(_str);
		} 
		catch (Exception) 
		{return false;}
    }
	
	private static string DomainMapper(Match match)
    {
		IdnMapping idn = new IdnMapping();
		
        string domainName = match.Groups[2].Value;
        try 
		{
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            // A domain IdnMapping rejects sets the flag rather than throwing, which makes
            // IsValidEmail return false.
            emailInvalid = true;
        }

        return match.Groups[1].Value + domainName;
    }
}
