using BigNumber;

public class GameStringSystem
{
    public static string BigNameberString(StdBigNumber stdBigNumber)
    {
        string text = stdBigNumber.ToString();
        string text2 = string.Empty;
        string text3 = string.Empty;
        int num = (stdBigNumber.DigitCount - 1) / 3;
        if (stdBigNumber.DigitCount <= 3)
        {
            text2 = text;
            return text2;
        }
        if (stdBigNumber.DigitCount % 3 == 0)
        {
            text2 = text.Substring(0, 3);
        }
        else if (stdBigNumber.DigitCount % 3 == 1)
        {
            if (text[1] == '0' && text[2] == '0')
            {
                text2 = text[0].ToString();
            }
            else if (text[2] == '0')
            {
                text2 = string.Concat(new string[]
                {
                    text[0].ToString(),
                    ".",
                    text[1].ToString()
                });
            }
            else
            {
                text2 = string.Concat(new string[]
                {
                    text[0].ToString(),
                    ".",
                    text[1].ToString(),
                    text[2].ToString()
                });
            }
        }
        else if (stdBigNumber.DigitCount % 3 == 2)
        {
            if (text[2] == '0')
            {
                text2 = text.Substring(0, 2);
            }
            else
            {
                text2 = text.Substring(0, 2) + "." + text[2].ToString();
            }
        }
        if (num <= 4)
        {
            switch (num)
            {
                case 1:
                    text3 = "K";
                    break;
                case 2:
                    text3 = "M";
                    break;
                case 3:
                    text3 = "B";
                    break;
                case 4:
                    text3 = "T";
                    break;
            }
        }
        else
        {
            num -= 5;
            int n = 3;
            int num2 = 0;
            int num3 = n * 26 - 1;
            while (num > num3)
            {
                num2 += n * 26;
                n++;
                num3 += n * 26;
            }
            int num4 = (num - num2) / 26;
            int num5 = n - 1 - num4;
            int num6 = num % 26;
            for (int i = 0; i < num4; i++)
            {
                text3 += (char)(65 + num6);
            }
            for (int j = 0; j < num5; j++)
            {
                text3 += (char)(97 + num6);
            }
        }
        return text2 + text3;
    }

    public static string TimeString(int totalSecond)
    {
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
