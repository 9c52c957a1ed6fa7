/*
 * Checks signup, login, password, feedback and email input, each method building a dictionary that
 * maps a fixed key per check to a localized AppResources message. Callers tell success by the
 * "valid" key mapped to "1". That key is added only when no error was collected, so a result holds
 * either errors or that one entry.
 */
using VelreRex;
using VelreRex.Resx;
using Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Utils
{
    public static class RecruitmentValidator
    {
        /// <summary>
        /// Every field is checked independently, so all errors come back in one pass. user must not
        /// be null, and confirmPassword is checked only for presence; matching and strength are
        /// handled by ValidatePassword.
        /// </summary>
        public static Dictionary<string, string> ValidateSignup(UserInfo user, string confirmPassword)
        {
            var dict_error = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(user.GiftCode))
            {
                dict_error.Add("GiftCode", AppResources.err_gift_code);
            }
            if (string.IsNullOrEmpty(user.FirstName))
            {
                dict_error.Add("FirstName", AppResources.err_first_name);
            }
            if (string.IsNullOrEmpty(user.LastName))
            {
                dict_error.Add("LastName", AppResources.err_last_name);
            }
            if (string.IsNullOrEmpty(user.UserName))
            {
                dict_error.Add("UserName", AppResources.err_username);
            }
            else
            {
                if (user.UserName != null)
                {
                    // User names need at least 6 characters, all ASCII letters or digits in either
                    // case. Both rules report under separate keys, so "ab_1" gets a length error
                    // and a pattern error together.
                    Regex regex = new Regex(@"^[a-z0-9]+$", RegexOptions.IgnoreCase);
                    if (user.UserName.Length < 6)
                    {
                        dict_error.Add("UserName Length", AppResources.err_username_lenght);
                    }
                    if (!regex.IsMatch(user.UserName))
                    {
                        dict_error.Add("UserName Pattern", AppResources.err_username_pattern);
                    }
                }
            }
            if (string.IsNullOrEmpty(user.Email))
            {
                dict_error.Add("Email", AppResources.err_enter_valid_email);
            }
            else
            {
                if (user.Email != null)
                {
                    // Accepts a quoted or dot-separated local part ending in a letter or digit.
                    // The host is either a bracketed group of four dotted numbers or dotted labels
                    // whose final label has 2 to 24 characters. ValidateEmail uses the same
                    // pattern.
                    Regex regex = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                        @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
            RegexOptions.IgnoreCase);
                    if (!regex.IsMatch(user.Email))
                    {
                        dict_error.Add("Invalid Email", AppResources.err_email_pattern);
                    }
                }
            }
            if (string.IsNullOrEmpty(user.Password))
            {
                dict_error.Add("Password", AppResources.err_password);
            }
            if (string.IsNullOrEmpty(confirmPassword))
            {
                dict_error.Add("Confirm Password", AppResources.err_confirm_password);
            }
            if (string.IsNullOrEmpty(user.CountryCode))
            {
                dict_error.Add("CountryCode", AppResources.err_country);
            }
            if (string.IsNullOrEmpty(user.MobileNumber))
            {
                dict_error.Add("MobileNumber", AppResources.err_mobile_no);
            }

            if (dict_error.Count.Equals(0))
            {
                dict_error.Add("valid", "1");
            }

            return dict_error;
        }

        /// <summary>
        /// Checks only that both values are present; the user name error uses the placeholder
        /// resource text.
        /// </summary>
        public static Dictionary<string, string> ValidateLogin(string username, string password)
        {
            var dict_error = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(username))
            {
                dict_error.Add("UserName", AppResources.placeholder_enter_username);
            }
            if (string.IsNullOrEmpty(password))
            {
                dict_error.Add("Password", AppResources.err_enter_password);
            }

            if (dict_error.Count.Equals(0))
            {
                dict_error.Add("valid", "1");
                return dict_error;
            }

            return dict_error;
        }

        public static Dictionary<string, string> ValidatePassword(string pass, string confirm_pass)
        {
            var dict_error = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(pass))
            {
                dict_error.Add("Password", AppResources.err_password);
            }
            if (string.IsNullOrEmpty(confirm_pass))
            {
                dict_error.Add("Confirm Password", AppResources.err_confirm_password);
            }
            if (!string.Equals(pass, confirm_pass))
            {
                dict_error.Add("Password Match", AppResources.err_password_nomatch);
            }

            // The pattern check runs only when both values are present and equal. "abc" and "abd"
            // return only "Password Match", while "abcdefgh" twice gets past this return and then
            // fails the pattern.
            if (dict_error.Count > 0)
            {
                return dict_error;
            }

            if (!ValidatePasswordPattern(pass) || !ValidatePasswordPattern(confirm_pass))
            {
                dict_error.Add("Password Pattern", AppResources.err_confirm_password_pattern);
            }

            if (dict_error.Count.Equals(0))
            {
                dict_error.Add("valid", "1");
            }

            return dict_error;
        }

        /// <summary>
        /// A password passes only if it has a digit, an uppercase and a lowercase ASCII letter, 8
        /// or more characters, and at least one character outside ASCII letters and digits.
        /// "Passw0rd" meets the first four rules but fails, and "Passw0rd!" passes; a non-ASCII
        /// letter such as "é" also counts as the extra character.
        /// </summary>
        public static bool ValidatePasswordPattern(string pass)
        {
            if (string.IsNullOrEmpty(pass))
                return false;

            var hasNumber = new Regex(@"[0-9]+");
            var hasUpperChar = new Regex(@"[A-Z]+");
            var hasLowerChar = new Regex(@"[a-z]+");
            // Matches any run of eight non-newline characters, so this sets a minimum length but
            // no maximum.
            var hasMiniMaxChars = new Regex(@".{8,}");

            bool isValidated = hasNumber.IsMatch(pass) && hasUpperChar.IsMatch(pass) &&
                hasLowerChar.IsMatch(pass) && hasMiniMaxChars.IsMatch(pass);

            // True when the string is only letters and digits in either case, which is what
            // rejects passwords without a symbol.
            bool isAlphanumericOnly = Regex.IsMatch(pass, @"^[a-z0-9]+$", RegexOptions.IgnoreCase);

            if (isValidated && !isAlphanumericOnly)
                return true;
            else
                return false;
        }

        public static Dictionary<string, string> ValidateFeedback(global::Models.Feedback feedback, byte[] ImageByte)
        {
            Dictionary<string, string> dict_error = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(feedback.Make))
            {
                dict_error.Add("Make", AppResources.err_feedback_make);
            }
            if (string.IsNullOrEmpty(feedback.Resolution))
            {
                dict_error.Add("Resolution", AppResources.err_feedback_resolution);
            }
            if (string.IsNullOrEmpty(feedback.Screen))
            {
                dict_error.Add("Screen", AppResources.err_feedback_screen);
            }
            // A comment that is only whitespace fails the Trim test below. Both branches use the
            // key "Comment", so at most one comment error is added.
            if (string.IsNullOrEmpty(feedback.Comment))
            {
                dict_error.Add("Comment", AppResources.err_feedback_comment);
            }
            else
            if (string.IsNullOrEmpty(feedback.Comment.Trim()))
            {
                dict_error.Add("Comment", AppResources.err_feedback_comment);
            }

            if (dict_error.Count.Equals(0))
            {
                dict_error.Add("valid", "1");
            }

            return dict_error;
        }

        public static Dictionary<string, string> ValidateEmail(string email)
        {
            Dictionary<string, string> dict_error = new Dictionary<string, string>();

            // A null email makes Regex.IsMatch throw ArgumentNullException; otherwise the result
            // holds exactly one entry, either the pattern error or "valid".
            if (!Regex.IsMatch(email, @"^(?(" + "\"" + ")(" + "\"" + @".+?(?<!\\)" + "\"" + @"@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                                @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                                RegexOptions.IgnoreCase))
            {
                dict_error.Add("Invalid Email", AppResources.err_email_pattern);
            }
            else
            {
                dict_error.Add("valid", "1");
            }

            return dict_error;
        }
    }
}
