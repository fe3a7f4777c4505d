/*
 * Decides from a browser user-agent string whether a given Silverlight major version can run
 * there. IsSupported rejects empty input, versions below 1 and anything IsMobile flags. It then
 * classifies the string into an operating system and a browser by substring matching, rules out
 * certain OS/browser pairings and applies version-specific limits. Any parsing failure counts as
 * unsupported.
 */
namespace VALLEMEX.WebParts.Browser
{
    using System;

    public class SilverlightSupportedUserAgent
    {
        #region IsSupported(int, string)
        /// <summary>
        /// Returns true only when an OS and a browser were both recognised, the pair is allowed,
        /// and no version rule below rejects it.
        /// </summary>
        public static bool IsSupported(int slVersion, string userAgent)
        {
            bool isSupported = false;

            if (string.IsNullOrEmpty(userAgent) || slVersion < 1)
                return isSupported;

            else if (IsMobile(userAgent))
                return false;

            try
            {
                UserAgent ua = new UserAgent();
                // OS tests run in this order and the first hit wins. A string that matches none
                // leaves OS as the UserAgent constructor set it.
                if (userAgent.IndexOf("Windows NT") >= 0 ||
                    userAgent.IndexOf("Mozilla/4.0 (compatible; MSIE 6.0)") >= 0)
                {
                    ua.OS = "Windows";
                }
                else if (!(userAgent.IndexOf("PPC Mac OS X") < 0))
                {
                    ua.OS = "MacPPC";
                }
                else if (!(userAgent.IndexOf("Intel Mac OS X") < 0))
                {
                    ua.OS = "MacIntel";
                }
                else if (!(userAgent.IndexOf("Linux") < 0))
                {
                    ua.OS = "Linux";
                }

                if (ua.OS != "Unsupported")
                {
                    // Browser tests run in the order MSIE, Firefox, Chrome, Safari, so a string
                    // containing both Chrome and Safari is classified as Chrome.
                    if (!(userAgent.IndexOf("MSIE") < 0))
                    {
                        if (userAgent.IndexOf("Win64") == -1)
                        {
                            // Takes the text after "MSIE" and reads up to the first dot: "...MSIE
                            // 8.0; Windows NT 6.1..." gives "8", so MSIE is recorded. Strings
                            // containing Win64 never get a browser set here.
                            int majVersion = int.Parse(userAgent.Split(new string[] { "MSIE" }, System.StringSplitOptions.RemoveEmptyEntries)[1].Trim().Split(new char[] { '.' })[0]);

                            // Internet Explorer 6.0 and later
                            if (majVersion >= 6)
                            {
                                ua.Browser = "MSIE";
                            }
                        }
                    }
                    else if (!(userAgent.IndexOf("Firefox") < 0))
                    {
                        // For "Firefox/3.6.13" the pieces are 3, 6 and 13, so major version 3
                        // qualifies directly. "Firefox/1.5" falls to the minor-version test and
                        // also qualifies, while "Firefox/1.0" does not.
                        string[] versionArray = userAgent.Split(new string[] { "Firefox/" }, System.StringSplitOptions.RemoveEmptyEntries)[1].Split(new char[] { '.' });
                        double majVersion = double.Parse(versionArray[0]);

                        // Firefox 2.0, 3.0
                        if (majVersion >= 2)
                        {
                            ua.Browser = "Firefox";
                        }
                        else
                        {
                            int intVersion = int.Parse(versionArray[1]);
                            // Firefox 1.5
                            if (majVersion == 1 && intVersion >= 5)
                            {
                                ua.Browser = "Firefox";
                            }
                        }
                    }
                    else if (!(userAgent.IndexOf("Chrome") < 0))
                    {
                        // Google Chrome
                        ua.Browser = "Chrome";
                    }
                    else if (!(userAgent.IndexOf("Safari") < 0))
                    {
                        // Safari 3.0.4, 3.1.2
                        ua.Browser = "Safari";
                    }
                }

                // Check for valid combinations of supported Operating Systems and Browsers.
                isSupported = !(ua.OS == "Unsupported" ||
                        ua.Browser == "Unsupported") &&
                        !(ua.OS == "Windows" &&
                        ua.Browser == "Safari") &&
                        !(ua.OS.IndexOf("Mac") >= 0 &&
                        ua.Browser == "MSIE") &&
                        !(ua.OS.IndexOf("Mac") >= 0 &&
                        ua.Browser == "Chrome");

                // Check for Combinations that require a newer version of Silverlight.
                if (ua.OS.IndexOf("Windows") >= 0 &&
                    ua.Browser == "Chrome" &&
                    slVersion < 4)
                {
                    // Windows with Chrome needs Silverlight 4 or later; this return overrides the
                    // pairing result computed above.
                    return false;
                }

                // Past version 1 a PPC Mac is always rejected, and past version 2 so is Linux,
                // because both return expressions reduce to false.
                if (ua.OS == "MacPPC" && slVersion > 1)
                {
                    return isSupported && !(ua.OS == "MacPPC");
                }
                if (ua.OS == "Linux" && slVersion > 2)
                {
                    return isSupported && !(ua.OS == "Linux");
                }
                if (slVersion == 1)
                {
                    return isSupported && userAgent.IndexOf("Windows NT 5.0") < 0;
                }
            }
            catch (System.Exception)
            {
                // Parsing exceptions, such as a non-numeric version or a missing piece after
                // splitting, return false instead of propagating.
                return false;
            }

            return isSupported;
        }
        #endregion

        /// <summary>
        /// Does a case-insensitive substring test against a fixed list of mobile markers; the
        /// single | operators evaluate every Contains call. A null argument throws, which
        /// IsSupported avoids by checking for empty input first.
        /// </summary>
        public static bool IsMobile(string userAgent)
        {
            userAgent = userAgent.ToLower();
            return userAgent.Contains("iphone") |
                userAgent.Contains("ipad") |
                userAgent.Contains("ppc") |
                userAgent.Contains("windows ce") |
                userAgent.Contains("blackberry") |
                userAgent.Contains("opera mini") |
                userAgent.Contains("mobile") |
                userAgent.Contains("palm") |
                userAgent.Contains("portable") |
                userAgent.Contains("xblwp7") |
                userAgent.Contains("zunewp7");
        }
    }
}
