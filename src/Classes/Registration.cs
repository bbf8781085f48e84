namespace SmartView.Classes
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    public class Registration
    {
        /// <summary>
        /// Accepts the permanent key for these inputs, or a trial key whose expiry is 1 to 30 days
        /// after today. A trial key dated today, earlier, or further ahead fails. An empty key
        /// returns false before any key is built.
        /// </summary>
        public static bool IsRegKeyValid(string testKey, int numberOfUsers, string siteName, string productId, short versionNumber)
        {
            if (testKey == string.Empty)
            {
                return false;
            }

            if (testKey == GetRegKey(numberOfUsers, siteName, productId, versionNumber))
            {
                return true;
            }

            // Check temp keys
            for (int nDays = 1; nDays <= 30; nDays++)
            {
                // Each day rebuilds a whole key, so a miss costs up to 31 key builds.
                if (GetTempRegKey(numberOfUsers, siteName, productId, versionNumber, DateTime.Today.AddDays(nDays)) == testKey)
                {
                    // A trial match shows a modal message box before returning true.
                    MessageBox.Show(
                        nDays == 1 ? 
                        "You have one day left on your SmartView trial period" :
                        string.Format("You have {0} days left on your SmartView trial period", nDays));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deterministic for the given inputs. siteName and productId must be non-empty, or the
        /// modulo by their length throws. The result is 0 to 21 letters from A to Z.
        /// </summary>
        private static string GetRegKey(int numberOfUsers, string siteName, string productId, short versionNumber)
        {
            string testKey = string.Empty;

            int siteNameLength = siteName.Length;
            int productIdLength = productId.Length;

            // Choose a set of 5 seed values, one for each version number
            // The seed values should be between 'A' and 'Z'
            char[] seeds = GetSeeds(versionNumber);

            int[] vector = new int[7];
            int[] length = new int[7];

            for (int i = 0; i < 7; i++)
            {
                vector[i] = 0;
                length[i] = 0;
            }

            // Shuffle the seed values each day
            for (int day = 1; day <= 100; day++)
            {

                // we need some variation from site name and product ID
                char s = siteName[day % siteNameLength];
                char p = productId[day % productIdLength];

                // And also the random and variables we define ourselves (numberOfUsers)
                int r = (s * p) + numberOfUsers;

                // And the seed values
                for (int j = 0; j < 5; j++)
                {
                    r += seeds[j];
                }

                for (int j = 0; j < 7; j++)
                {
                    // vector values stay in 0..90. Each one later picks the start of a slice of
                    // the 100-letter testKey.
                    vector[j] = (vector[j] + vector[(day % 7)] + (r % day) + j + 3) % 91;
                }

                // Make r a number from 65 to 90
                r = (r % 26) + 65;
                // Worked example: r = 1000 gives 1000 % 26 = 12, so 77, which is 'M'.
                testKey += ((char)r).ToString();

                // Shift the seeds over by one place
                for (int j = 1; j <= 4; j++)
                {
                    seeds[j - 1] = seeds[j];
                }

                // Replace the last value
                seeds[4] = seeds[0];

                // Overwrite the value with the next random number
                seeds[r % 5] = (char)r;
            }

            for (int i = 0; i < 7; i++)
            {
                // Slice lengths are 1 to 3.
                length[i] = (vector[6 - i] + vector[i]) % 3 + 1;
            }

            string returnValue = string.Empty;
            for (int i = 0; i < 7; i++)
            {
                // A zero vector entry adds nothing, so the key length varies. The largest start
                // index is 89 and the longest slice is 3, which ends at 92, within the 100
                // letters.
                if (vector[i] > 0)
                {
                    returnValue += testKey.Trim().Substring(vector[i] - 1, length[i]);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same scheme as GetRegKey, but mixes the expiry date into a 13-character seed set: 8 date
        /// letters followed by the 5 version seeds.
        /// </summary>
        private static string GetTempRegKey(int numberOfUsers, string siteName, string productId, short versionNumber, DateTime expiryDate)
        {
            string testKey = string.Empty;

            int siteNameLength = siteName.Length;
            int productIdLength = productId.Length;

            // The seed values should be between 'A' and 'Z'
            char[] seedE = GetSeeds(versionNumber);

            // First we have to make the seed code based on the date given
            int[] seedC2 = new int[8];
            char[] seedC = new char[13];
            // No zero padding: month 3, day 7 and a four-digit year give 6 digits, while month 12,
            // day 25 give 8. It never exceeds 8, which seedC2 holds, and unused entries stay 0.
            string date = expiryDate.Month.ToString() + expiryDate.Day.ToString() + expiryDate.Year.ToString();

            for (int i = 0; i < date.Length; i++)
            {
                seedC2[i] = int.Parse(date[i].ToString(CultureInfo.InvariantCulture));
            }

            for (int i = 0; i < 8; i++)
            {
                // Digits 0..9 become 'A'..'J', and unfilled entries become 'A'.
                seedC[i] = (char)(seedC2[i] + 65);
            }

            for (int i = 0; i < 5; i++)
            {
                seedC[i + 8] = seedE[i];
            }

            int[] vector = new int[7];
            int[] length = new int[7];

            // Shuffle the seed values each day
            for (int day = 1; day <= 100; day++)
            {
                // we need some variation from site name and product ID
                char s = siteName[day % siteNameLength];
                char p = productId[day % productIdLength];

                // And also the random and variables we define ourselves (numberOfUsers)
                int r = s * p + numberOfUsers;

                // Now the seed code based on the date given -
                // Take each character 
                // Add their ASCII value to the total
                for (int i = 0; i < 13; i++)
                {
                    r += seedC[i];
                }

                for (int i = 0; i < 7; i++)
                {
                    vector[i] = (vector[i] + vector[(day % 7)] + (r % day) + i + 3) % 91;
                }

                // Make r a number from 65 to 90
                r = (r % 26) + 65;
                testKey += ((char)r).ToString();

                // Shift the seeds over by one place
                for (int i = 1; i <= 12; i++)
                {
                    seedC[i - 1] = seedC[i];
                }

                // Replace the last value
                seedC[12] = seedC[0];

                // Overwrite the value with the next random number
                seedC[r % 13] = (char)r;
            }

            for (int i = 0; i < 7; i++)
            {
                length[i] = (vector[6 - i] + vector[i]) % 3 + 1;
            }

            string returnValue = string.Empty;
            for (int i = 0; i < 7; i++)
            {
                if (vector[i] > 0)
                {
                    returnValue += testKey.Trim().Substring(vector[i] - 1, length[i]);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Every unlisted version gets the same default set, so keys still compute for such
        /// versions but match across all of them.
        /// </summary>
        private static char[] GetSeeds(short versionNumber)
        {
            char[] seeds = new char[5];

            switch (versionNumber)
            {
                case 10:
                    seeds[0] = 'L';
                    seeds[1] = 'F';
                    seeds[2] = 'P';
                    seeds[3] = 'C';
                    seeds[4] = 'B';
                    break;
                case 11:
                    seeds[0] = 'Y';
                    seeds[1] = 'H';
                    seeds[2] = 'J';
                    seeds[3] = 'M';
                    seeds[4] = 'A';
                    break;
                case 12:
                    seeds[0] = 'L';
                    seeds[1] = 'A';
                    seeds[2] = 'P';
                    seeds[3] = 'O';
                    seeds[4] = 'D';
                    break;
                case 14:
                    seeds[0] = 'M';
                    seeds[1] = 'U';
                    seeds[2] = 'J';
                    seeds[3] = 'I';
                    seeds[4] = 'K';
                    break;
                case 16:
                    seeds[0] = 'N';
                    seeds[1] = 'M';
                    seeds[2] = 'A';
                    seeds[3] = 'J';
                    seeds[4] = 'S';
                    break;
                case 18:
                    seeds[0] = 'M';
                    seeds[1] = 'P';
                    seeds[2] = 'J';
                    seeds[3] = 'M';
                    seeds[4] = 'N';
                    break;
                default:
                    seeds[0] = 'X';
                    seeds[1] = 'X';
                    seeds[2] = 'X';
                    seeds[3] = 'X';
                    seeds[4] = 'X';
                    break;
            }

            return seeds;
        }
    }
}
