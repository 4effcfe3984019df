/*
 * Turns numbers into short display strings. BigNameberString keeps at most three leading digits,
 * drops trailing zeros after the point, and adds a K, M, B or T suffix, or beyond that a generated
 * letter code. TimeString splits a count of seconds into hours, minutes and seconds and omits the
 * leading parts that are zero.
 */
using BigNumber;

public class GameStringSystem
{
    public static string BigNameberString(StdBigNumber stdBigNumber)
    {
        string digits = stdBigNumber.ToString();
        string numberPart = string.Empty;
        string unit = string.Empty;
        // Each group of three digits raises the suffix index. For example, 4 to 6 digits give 1
        // (K), and 16 to 18 digits give 5, the first letter code.
        int unitIndex = (stdBigNumber.DigitCount - 1) / 3;
        if (stdBigNumber.DigitCount <= 3)
        {
            return digits;
        }
        // Digits are cut off, not rounded. For example, 1234 becomes "1.23K", 1200 becomes "1.2K",
        // 1000 becomes "1K", 12045 becomes "12K" and 123456 becomes "123K".
        if (stdBigNumber.DigitCount % 3 == 0)
        {
            numberPart = digits.Substring(0, 3);
        }
        else if (stdBigNumber.DigitCount % 3 == 1)
        {
            if (digits[1] == '0' && digits[2] == '0')
            {
                numberPart = digits[0].ToString();
            }
            else if (digits[2] == '0')
            {
                numberPart = string.Concat(new string[]
                {
                    digits[0].ToString(),
                    ".",
                    digits[1].ToString()
                });
            }
            else
            {
                numberPart = string.Concat(new string[]
                {
                    digits[0].ToString(),
                    ".",
                    digits[1].ToString(),
                    digits[2].ToString()
                });
            }
        }
        else if (stdBigNumber.DigitCount % 3 == 2)
        {
            if (digits[2] == '0')
            {
                numberPart = digits.Substring(0, 2);
            }
            else
            {
                numberPart = digits.Substring(0, 2) + "." + digits[2].ToString();
            }
        }
        if (unitIndex <= 4)
        {
            switch (unitIndex)
            {
                case 1:
                    unit = "K";
                    break;
                case 2:
                    unit = "M";
                    break;
                case 3:
                    unit = "B";
                    break;
                case 4:
                    unit = "T";
                    break;
            }
        }
        else
        {
            // Letter codes come in blocks. Block n holds n * 26 codes of n - 1 letters: uppercase
            // letters come first, then lowercase, with the uppercase count rising every 26 codes.
            // The first block runs "aa" to "zz", then "Aa" to "Za", then "AA" to "ZZ". For
            // example, 16 digits give index 0, so 10^15 becomes "1aa". Each block starts at a
            // multiple of 26, so taking the index modulo 26 picks the right letter.
            unitIndex -= 5;
            int n = 3;
            int blockStart = 0;
            int blockEnd = n * 26 - 1;
            while (unitIndex > blockEnd)
            {
                blockStart += n * 26;
                n++;
                blockEnd += n * 26;
            }
            int upperCount = (unitIndex - blockStart) / 26;
            int lowerCount = n - 1 - upperCount;
            int letterIndex = unitIndex % 26;
            for (int i = 0; i < upperCount; i++)
            {
                unit += (char)(65 + letterIndex);
            }
            for (int j = 0; j < lowerCount; j++)
            {
                unit += (char)(97 + letterIndex);
            }
        }
        return numberPart + unit;
    }

    public static string TimeString(int totalSecond)
    {
        // For example, 3725 seconds gives "1h 02m 05s", 125 seconds gives "02m 05s" and 45 seconds
        // gives "45s". Minutes and seconds are padded to two digits.
        int H = totalSecond / 3600;
        int M = (totalSecond - H * 60 * 60) / 60;
        int S = totalSecond - H * 60 * 60 - M * 60;

        string MToString = M < 10 ? "0" + M : M.ToString();
        string SToString = S < 10 ? "0" + S : S.ToString();

        if (H > 0)
        {
            return string.Format("{0}h {1}m {2}s", H, MToString, SToString);
        }
        else if (H <= 0 && M > 0)
        {
            return string.Format("{0}m {1}s", MToString, SToString);
        }
        else
        {
            return string.Format("{0}s", SToString);
        }
    }
}
