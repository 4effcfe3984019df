/*
 * Implements an arbitrary-size signed decimal integer as a list of base-10 digits stored least
 * significant first, plus a separate sign flag. Parsing, the constructors and the small digit
 * helpers build that list. The private static Add, Subtract, Multiply, Divide and Modulus routines
 * do digit-by-digit schoolbook arithmetic on it and are reached through the operator overloads,
 * which the comparison, conversion and interface members call in turn. Add, Divide and Modulus
 * change the signs of the operands they are given while they work and set them back before
 * returning. RemoveLeadingZeros keeps high-order zero digits off every value but zero itself, and
 * the IsNegative setter keeps zero non-negative; CompareTo, ToString and equality depend on both
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BigNumber
{
    /// <summary>
    /// The sign is kept apart from the digits, so each arithmetic routine works on magnitudes and
    /// decides the sign of its result separately.
    /// </summary>
    [Serializable]
    public class StdBigNumber : IIntegerBigNumber, IConvertible, IComparable<StdBigNumber>, IBigNumber
    {
        #region fields
        /// <summary>
        /// Decimal digits 0–9, with index 0 holding the ones digit, so 4120 is stored as [0,2,1,4].
        /// The public constructors leave at least one digit; the internal empty form is only a
        /// starting point for routines that append digits.
        /// </summary>
        private List<byte> m_Number;
        /// <summary>
        /// Sign of the value. Negate, Initialize and Divide's finally block write it directly;
        /// every other path goes through the IsNegative setter, which keeps it false for zero.
        /// </summary>
        private bool m_IsNegative;
        #endregion

        #region constructors

        /// <summary>
        /// Internal builder: with createEmpty true the digit list starts empty so that Add,
        /// Subtract and SmallMultiply can append result digits from the ones digit upward; with
        /// false it starts as the single digit of zero.
        /// </summary>
        internal StdBigNumber(bool createEmpty)
        {
            m_Number = new List<byte>();
            IsNegative = false;
            if (!createEmpty)
            {
                m_Number.Add(0);
            }
        }

        public StdBigNumber()
            : this("0") { }

        public StdBigNumber(string number)
        {
            Initialize(number);
        }

        /// <summary>
        /// Goes through the decimal string, so a negative value such as -42 reaches Initialize as a
        /// leading '-' followed by digits.
        /// </summary>
        public StdBigNumber(int number)
            : this(number.ToString()) { }

        public StdBigNumber(long number)
            : this(number.ToString()) { }

        /// <summary>
        /// Deep copy: a new list is filled digit by digit, so later in-place edits on the copy,
        /// such as SetDigit, Shift or AddOne, leave the source untouched.
        /// </summary>
        internal StdBigNumber(StdBigNumber number)
        {
            m_Number = new List<byte>(number.m_Number.Count);
            for (int i = 0; i < number.m_Number.Count; i++)
            {
                m_Number.Add(number.m_Number[i]);
            }
            // Set through the property, which still yields false when the copied value is zero.
            IsNegative = number.m_IsNegative;
        }

        #endregion

        #region Internal Methods

        private byte CharToByte(char ch)
        {
            // Any non-digit character, including '+', a space or a second '-', ends parsing with
            // an exception.
            if (!char.IsDigit(ch))
            {
                throw new Exception("Trying to convert icorrect char to byte - " + ch);
            }
            return byte.Parse(ch.ToString());
        }

        /// <summary>
        /// Drops zero digits from the high end of the list. For example, [5,0,0] (the text "005")
        /// becomes [5].
        /// </summary>
        internal void RemoveLeadingZeros()
        {
            if (m_Number.Count <= 1)
            {
                return;
            }
            // The loop stops at index 1, so a value whose digits are all zero keeps one 0 digit
            // and stays a valid zero.
            for (int i = m_Number.Count - 1; i > 0 && m_Number[i] == 0; i--)
            {
                m_Number.RemoveAt(i);
            }
        }

        /// <summary>
        /// Overwrites one digit in place without range or normalisation checks; Multiply uses it to
        /// scale a copied operand digit by digit.
        /// </summary>
        internal void SetDigit(int index, byte digit)
        {
            m_Number[index] = digit;
        }

        /// <summary>
        /// Appends a new most significant digit, so callers must produce digits in order from the
        /// ones digit upward.
        /// </summary>
        internal void AddDigit(byte digit)
        {
            m_Number.Add(digit);
        }

        /// <summary>
        /// Returns a new BigNum object with specified number of significant digits
        /// </summary>
        /// <returns></returns>
        private StdBigNumber CutSignificantDigits(int count)
        {
            // Walks from the most significant digit downward and takes count digits. For 12345
            // (stored [5,4,3,2,1]) with count 2 this gives 12. The result is non-negative whatever
            // the sign of this instance.
            StdBigNumber temp = new StdBigNumber(true);
            for (int i = m_Number.Count - 1; i >= 0 && count > 0; i--, count--)
            {
                // Inserting at the front keeps the copied digits in their original order, because
                // each newly taken digit is less significant than the previous one.
                temp.m_Number.Insert(0, m_Number[i]);
            }
            return temp;
        }

        /// <summary>
        /// Returns the count of the number that is not greater than secondNumber
        /// </summary>
        /// <param name="number">The number to compare to the current instance of BigNumber</param>
        /// <returns>Returns the count of the number</returns>
        private byte SmallDivide(StdBigNumber number)
        {
            if (number.IsZero)
            {
                throw new DivideByZeroException("Division by zero in StdBigNumber (SmallDivide)");
            }
            // When this value is smaller than the divisor the quotient digit is 0, and no addition
            // is done.
            if (this < number)
            {
                return 0;
            }
            // Counts how many multiples of number fit by repeated addition. For this = 27 and
            // number = 8 the multiples 8, 16 and 24 fit, 32 does not, and 3 is returned. In Divide
            // and Modulus the running remainder is below ten times the divisor, so the count stays
            // within one decimal digit.
            byte count = 1;
            StdBigNumber multiple = new StdBigNumber(number);
            while (multiple <= this)
            {
                multiple += number;
                ++count;
            }
            return (byte)(count - 1);
        }

        /// <summary>
        /// Returns a new BigNumber, which is a product of the current BigNumber with the passed number
        /// </summary>
        /// <param name="secondNumber">The number to multiply the current instane of BigNumber</param>
        /// <returns>Returns the BigNumber representing a product</returns>
        private StdBigNumber SmallMultiply(byte secondNumber)
        {
            // Multiplies by one small factor and returns a new non-negative number, leaving this
            // instance unchanged; a factor of 0 returns zero.
            if (secondNumber == 0)
            {
                return new StdBigNumber(false);
            }
            StdBigNumber number = new StdBigNumber(true);
            int tenth = 0;
            for (int i = 0; i < m_Number.Count; i++)
            {
                // Carry propagation. For 47 × 6: 7·6 = 42 gives digit 2 with carry 4, then 4·6 + 4
                // = 28 gives digit 8 with carry 2, and the final carry is appended, giving 282.
                int digit = m_Number[i] * secondNumber + tenth;
                if (digit > 9)
                {
                    tenth = digit / 10;
                    digit %= 10;
                }
                else
                {
                    tenth = 0;
                }
                number.AddDigit((byte)digit);
            }
            if (tenth > 0)
            {
                number.AddDigit((byte)tenth);
            }
            return number;
        }

        /// <summary>
        /// Adds the specified number to the current number
        /// </summary>
        /// <param name="secondNumber">The number to add</param>
        private void SmallAdd(byte secondNumber)
        {
            // Adds a small value in place, starting at the ones digit. Callers in this file pass
            // single digits 0–9, so the ones digit reaches at most 18 before the carry.
            if (secondNumber == 0)
            {
                return;
            }
            m_Number[0] += secondNumber;
            // Carries one into the next position while a digit exceeds 9. The top position is left
            // to the check below, because it may need a new digit.
            for (int i = 0; i < (m_Number.Count - 1) && m_Number[i] > 9; i++)
            {
                m_Number[i] -= 10;
                m_Number[i + 1]++;
            }
            int count = m_Number.Count - 1;
            // For 98 + 5 the list goes [13,9], then [3,10], and here becomes [3,0,1], which is
            // 103.
            if (m_Number[count] > 9)
            {
                m_Number[count] -= 10;
                m_Number.Add(1);
            }
        }
        #endregion

        #region Custom Methods

        internal bool IsDivisibleByTwo
        {
            get
            {
                // Decided by the ones digit alone; the sign does not matter.
                byte digit = m_Number[0];
                if (digit == 0 || digit == 2 || digit == 4 || digit == 6 || digit == 8)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsDivisibleByThree
        {
            get
            {
                // Sums the digits repeatedly until a single digit is left, then tests it. For 1236
                // the digit sum is 12, then 3, so the result is true. number starts as this
                // instance, but only fresh temp objects are written to.
                StdBigNumber temp = new StdBigNumber(false), number = this;
                while (number.DigitCount > 1)
                {
                    for (int i = 0; i < number.m_Number.Count; i++)
                    {
                        temp.SmallAdd(number.m_Number[i]);
                    }
                    number = temp;
                    temp = new StdBigNumber(false);
                }
                if (number.m_Number[0] == 0
                    || number.m_Number[0] == 3
                    || number.m_Number[0] == 6
                    || number.m_Number[0] == 9)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsDivisibleByFive
        {
            get
            {
                // Multiples of five end in 0 or 5.
                byte digit = m_Number[0];
                if (digit == 0 || digit == 5)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsDivisibleBySeven
        {
            get
            {
                // Repeatedly removes the ones digit, subtracts twice that digit from what remains
                // and keeps the absolute value, until one digit is left. For 343: 34 − 6 = 28,
                // then 2 − 16 = −14 becomes 14, then 1 − 8 = −7 becomes 7, so the result is true.
                StdBigNumber temp = new StdBigNumber(this);
                while (temp.m_Number.Count > 1)
                {
                    int lastDigit = temp.m_Number[0];
                    temp.m_Number.RemoveAt(0);
                    lastDigit *= 2;
                    StdBigNumber number = new StdBigNumber(lastDigit.ToString());
                    temp -= number;
                    temp.IsNegative = false;
                }
                if (temp.m_Number[0] == 7
                    || temp.m_Number[0] == 0)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsDivisibleByEleven
        {
            get
            {
                // leftSum collects digits at odd positions (tens, thousands, …) and rightSum
                // digits at even positions. The number is divisible when their difference is a
                // multiple of 11. For 121 both sums are 2.
                StdBigNumber leftSum = new StdBigNumber(false), rightSum = new StdBigNumber(false);
                for (int i = 0; i < m_Number.Count; i++)
                {
                    if ((i & 1) == 1)
                    {
                        leftSum.SmallAdd(m_Number[i]);
                    }
                    else
                    {
                        rightSum.SmallAdd(m_Number[i]);
                    }
                }
                // The difference may be negative; Modulus gives the remainder the sign of the
                // dividend, and IsZero ignores the sign, so the test still holds.
                return ((leftSum - rightSum) % 11).IsZero;
            }
        }
        #endregion

        #region Overloaded

        public override string ToString()
        {
            // Each digit is inserted at the front, which turns the least-significant-first list
            // into normal reading order.
            StringBuilder sb = new StringBuilder();

            foreach (byte digit in m_Number)
            {
                sb.Insert(0, digit.ToString());
            }

            // The minus sign is omitted for zero, so zero always prints as "0".
            if (m_IsNegative && !IsZero)
                sb.Insert(0, '-');

            return sb.ToString();
        }

        /// <summary>
        /// Packs up to the four lowest digits into the hash, one byte each. 1234 (stored [4,3,2,1])
        /// gives 0x04030201. The sign is not included, so 5 and −5 hash alike, and equal values
        /// still produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            for (int i = 0; i < m_Number.Count && i < 4; i++)
            {
                hash <<= 8;
                hash += m_Number[i];
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            // null and objects of any other type compare unequal; otherwise equality is CompareTo
            // returning 0.
            if (!(obj is StdBigNumber))
            {
                return false;
            }
            return ((IComparable<StdBigNumber>)this).CompareTo((StdBigNumber)obj) == 0;
        }

        #endregion

        #region Methods

        public void Initialize(string number)
        {
            // A null string is treated as zero, while an empty string throws.
            if (number == null)
            {
                number = "0";
            }
            m_Number = new List<byte>();
            m_IsNegative = false;
            char[] chars = number.ToCharArray();
            if (chars.Length == 0)
            {
                throw new Exception("Initialize failed : Empty number passed");
            }
            // The leading '-' is recorded and replaced by '0', so the digit loop accepts it and
            // RemoveLeadingZeros strips it. For example, "-042" becomes [2,4] with the negative
            // flag set.
            if (chars[0] == '-')
            {
                m_IsNegative = true;
                chars[0] = '0';
            }
            foreach (char ch in chars)
            {
                // Inserting each character at the front reverses the text, so the last character
                // becomes the ones digit.
                m_Number.Insert(0, CharToByte(ch));
            }
            RemoveLeadingZeros();
            // Text such as "-0" or "-000" ends up as zero, and the flag is cleared to keep zero
            // non-negative.
            if (IsZero)
            {
                m_IsNegative = false;
            }
        }

        /// <summary>
        /// Index 0 is the ones digit. An index outside the stored digits throws instead of reading
        /// as an implicit leading zero, so callers stay within DigitCount.
        /// </summary>
        public int GetDigit(int index)
        {
            if (index >= 0 && index < m_Number.Count)
            {
                return m_Number[index];
            }
            throw new Exception("GetDigit failed : Index out of bounds " + index);
        }

        public void Negate()
        {
            // Zero keeps its non-negative sign.
            if (IsZero)
            {
                return;
            }
            m_IsNegative = !m_IsNegative;
        }

        public void AddOne()
        {
            // For a negative value, adding one lowers the magnitude by one. A 0 digit decremented
            // as a byte wraps to 255 in the default unchecked context, and the loop treats any
            // value above 9 as a borrow. For −100, [0,0,1] becomes [9,9,0], then [9,9], which is
            // −99.
            if (IsNegative)
            {
                m_Number[0]--;
                int index = 0;
                while (m_Number[index] > 9)
                {
                    m_Number[index] = 9;
                    ++index;
                    m_Number[index]--;
                }
                RemoveLeadingZeros();
                // −1 + 1 leaves a magnitude of zero, so the sign is cleared.
                if (IsZero)
                    IsNegative = false;
            }
            else
            {
                // For a non-negative value the carry moves upward while a digit reaches 10,
                // stopping below the top digit. For 199, [9,9,1] becomes [0,0,2].
                m_Number[0]++;
                int count = 0;
                while (count < m_Number.Count - 1 && m_Number[count] == 10)
                {
                    m_Number[count] = 0;
                    count++;
                    m_Number[count]++;
                }
                // A carry out of the top digit appends a new 1; for 99 the list becomes [0,0,1],
                // which is 100.
                if (m_Number[count] == 10)
                {
                    m_Number[count] = 0;
                    m_Number.Add(1);
                }
            }
        }

        /// <summary>
        /// Multiplies the magnitude by 10^n by inserting n zeros at the ones end; an n of zero or
        /// less changes nothing.
        /// </summary>
        public void Shift(int n)
        {
            for (int i = 0; i < n; i++)
                m_Number.Insert(0, 0);
        }
        #endregion

        #region Properties
        public bool IsNegative
        {
            get
            {
                return m_IsNegative;
            }
            internal set
            {
                // Enforces that zero is never negative. Comparison and ToString rely on this,
                // because −0 would otherwise compare below 0.
                if (IsZero)
                {
                    m_IsNegative = false;
                }
                else
                {
                    m_IsNegative = value;
                }
            }
        }

        /// <summary>
        /// Counts the stored digits. After normalisation this is the decimal length, which
        /// CompareTo uses as a quick magnitude test.
        /// </summary>
        public int DigitCount
        {
            get
            {
                return m_Number.Count;
            }
        }

        public bool IsZero
        {
            get
            {
                // True only for the single normalised 0 digit. A list holding several zeros, as
                // Shift can leave on zero, does not count as zero here.
                if (m_Number.Count == 1 && m_Number[0] == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsOne
        {
            get
            {
                if (m_Number.Count == 1 && m_Number[0] == 1)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsEven
        {
            get
            {
                // Tests the low bit of the ones digit; an empty digit list counts as not even, so
                // IsOdd would then be true.
                if (m_Number.Count > 0 && (m_Number[0] & 1) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsOdd
        {
            get
            {
                return !IsEven;
            }
        }
        #endregion

        #region Math Methods

        /// <summary>
        /// Reduces every sign combination to addition or subtraction of non-negative magnitudes by
        /// flipping operand signs in place and restoring them afterwards.
        /// </summary>
        private static StdBigNumber Add(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            // Negative + Negative
            if (firstNumber.IsNegative && secondNumber.IsNegative)
            {
                // When both arguments are the same object it is negated only once, since a second
                // Negate would restore the negative sign before the addition.
                secondNumber.Negate();
                if (!ReferenceEquals(firstNumber, secondNumber))
                {
                    firstNumber.Negate();
                }
                StdBigNumber result = Add(firstNumber, secondNumber);
                secondNumber.Negate();
                if (!ReferenceEquals(firstNumber, secondNumber))
                {
                    firstNumber.Negate();
                }
                result.Negate();
                return result;
            }
            // First is negative, second is positive
            else if (firstNumber.IsNegative)
            {
                // (−a) + b is computed as b − a with a temporarily made positive.
                firstNumber.Negate();
                StdBigNumber result = Subtract(secondNumber, firstNumber);
                firstNumber.Negate();
                return result;
            }
            // First is positive, second is negative
            else if (secondNumber.IsNegative)
            {
                // a + (−b) is computed as a − b with b temporarily made positive.
                secondNumber.Negate();
                StdBigNumber result = Subtract(firstNumber, secondNumber);
                secondNumber.Negate();
                return result;
            }
            // First and second numbers are positive now
            StdBigNumber sum = new StdBigNumber(true);
            // Adds the shared low digits with carry, then carries through whichever operand is
            // longer. For 95 + 7: 5 + 7 = 12 gives digit 2 and carry 1, then 9 + 1 = 10 gives
            // digit 0 and carry 1, and the final carry makes 102.
            int minCount = Math.Min(secondNumber.DigitCount, firstNumber.DigitCount);
            int tenth = 0;
            for (int i = 0; i < minCount; i++)
            {
                int d = secondNumber.GetDigit(i) + tenth + firstNumber.GetDigit(i);
                tenth = d / 10;
                int digit = d % 10;
                sum.AddDigit(Convert.ToByte(digit));
            }
            for (int i = minCount; i < secondNumber.DigitCount; i++)
            {
                int d = secondNumber.GetDigit(i) + tenth;
                tenth = d / 10;
                int digit = d % 10;
                sum.AddDigit(Convert.ToByte(digit));
            }
            for (int i = minCount; i < firstNumber.DigitCount; i++)
            {
                int d = firstNumber.GetDigit(i) + tenth;
                tenth = d / 10;
                int digit = d % 10;
                sum.AddDigit(Convert.ToByte(digit));
            }
            // if tenth > 0 include it in the sum
            while (tenth > 0)
            {
                // The carry here is at most 1, so this loop appends one digit.
                sum.AddDigit(Convert.ToByte(tenth));
                tenth /= 10;
            }
            // Sign
            sum.IsNegative = secondNumber.IsNegative;
            return sum;
        }

        /// <summary>
        /// a − b. Once both operands are non-negative and a ≥ b, the digits are subtracted with
        /// borrow; every other case is reduced to that one.
        /// </summary>
        private static StdBigNumber Subtract(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            // negative or "-" positive
            if (firstNumber.IsNegative || secondNumber.IsNegative)
            {
                // a − b is rewritten as a + (−b) on a copy of b, so the caller's operand is never
                // negated.
                secondNumber = new StdBigNumber(secondNumber);
                secondNumber.Negate();
                StdBigNumber result = Add(firstNumber, secondNumber);
                secondNumber.Negate();
                return result;
            }
            // first number is less than second
            if (firstNumber.CompareTo(secondNumber) < 0)
            {
                // For a < b the result is −(b − a), which keeps the digit loop free of negative
                // results.
                StdBigNumber result = Subtract(secondNumber, firstNumber);
                result.Negate();
                return result;
            }
            // Current positive - to avoid the sign support
            StdBigNumber diff = new StdBigNumber(true);
            int tenth = 0;
            int minCount = Math.Min(secondNumber.DigitCount, firstNumber.DigitCount);
            // Subtracts digit by digit with a borrow. For 1002 − 7: 2 − 7 borrows to give 5, then
            // two zeros each borrow to give 9, and the top 1 pays the borrow, giving [5,9,9,0].
            for (int i = 0; i < minCount; i++)
            {
                int d1 = firstNumber.GetDigit(i) - tenth;
                int d2 = secondNumber.GetDigit(i);
                if (d1 < d2)
                {
                    d1 += 10;
                    tenth = 1;
                }
                else
                {
                    tenth = 0;
                }
                diff.AddDigit(Convert.ToByte(d1 - d2));
            }
            // b has no digits left, so only the borrow is carried through the rest of a. Because a
            // ≥ b here, no borrow remains at the end.
            for (int i = minCount; i < firstNumber.DigitCount; i++)
            {
                int d = firstNumber.GetDigit(i) - tenth;
                if (d < 0)
                {
                    d += 10;
                    tenth = 1;
                }
                else
                {
                    tenth = 0;
                }
                diff.AddDigit(Convert.ToByte(d));
            }
            // Removes the high zeros left by borrowing; in the example above [5,9,9,0] becomes
            // 995.
            diff.RemoveLeadingZeros();
            return diff;
        }

        /// <summary>
        /// Long multiplication: each non-zero digit of the shorter operand scales a copy of the
        /// longer one, which is shifted by the digit's position and added to the running total.
        /// </summary>
        private static StdBigNumber Multiply(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            // easy cases first
            if (firstNumber.IsZero || secondNumber.IsZero)
            {
                return new StdBigNumber(false);
            }
            // Swapping makes the outer loop run over the shorter operand, so fewer partial
            // products are built.
            if (firstNumber.DigitCount < secondNumber.DigitCount)
            {
                return Multiply(secondNumber, firstNumber);
            }
            StdBigNumber number = new StdBigNumber(false);
            for (int i = 0; i < secondNumber.DigitCount; i++)
            {
                StdBigNumber temp = new StdBigNumber(true);
                int s2digit = secondNumber.GetDigit(i);
                // if it's 0, skip
                if (s2digit == 0)
                {
                    continue;
                }
                // The copy keeps firstNumber's sign, so every partial product carries that sign.
                // The sum's magnitude is still correct, and the sign is overwritten at the end.
                temp = new StdBigNumber(firstNumber);
                // if it's 1, skip
                if (s2digit != 1)
                {
                    // Scales the copy in place. For 123 × 45 the digit 5 gives 615, and the digit
                    // 4 gives 492, which Shift(1) turns into 4920; the sum is 5535.
                    int tenth = 0;
                    for (int j = 0; j < firstNumber.DigitCount; j++)
                    {
                        int product = firstNumber.GetDigit(j) * s2digit + tenth;
                        tenth = product / 10;
                        product %= 10;
                        temp.SetDigit(j, Convert.ToByte(product));
                    }
                    if (tenth > 0)
                    {
                        temp.m_Number.Add(Convert.ToByte(tenth));
                    }
                }
                // shift
                temp.Shift(i);
                // Add returns a new object, so number is reassigned on each pass.
                number = Add(number, temp);
            }
            // Set the sign
            if (firstNumber.IsNegative != secondNumber.IsNegative)
            {
                // The product is negative exactly when the operand signs differ; the setter still
                // leaves a zero result non-negative.
                number.IsNegative = true;
            }
            else
            {
                number.IsNegative = false;
            }
            return number;
        }

        /// <summary>
        /// Truncating long division. The quotient is negative when the signs differ, and its
        /// magnitude is floor(|a| / |b|).
        /// </summary>
        private static StdBigNumber Divide(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            // Both operands are made non-negative in place for the duration of the call; the
            // finally block restores the saved flags even when an exception is thrown.
            bool firstSign = firstNumber.IsNegative;
            bool secondSign = secondNumber.IsNegative;
            firstNumber.IsNegative = false;
            secondNumber.IsNegative = false;
            try
            {
                // division by 0
                if (secondNumber.IsZero)
                {
                    throw new DivideByZeroException("Division by zero in StdBigNumber (Divide)");
                }
                StdBigNumber result;
                // division by 1
                if (secondNumber.IsOne)
                {
                    // Dividing by one returns a copy of the dividend with the combined sign.
                    result = new StdBigNumber(firstNumber);
                    result.IsNegative = firstSign != secondSign;
                    return result;
                }
                int cmp = firstNumber.CompareTo(secondNumber);
                if (cmp < 0)
                {
                    // |a| < |b| gives quotient zero, which is never negative.
                    return new StdBigNumber("0");
                }
                else if (cmp == 0)
                {
                    return new StdBigNumber("1") { IsNegative = firstSign != secondSign };
                }

                // division itself
                result = new StdBigNumber(true);
                // The first window holds as many top digits of the dividend as the divisor has.
                // mark counts the dividend digits not yet brought down, and the next one is
                // m_Number[mark].
                StdBigNumber difference = firstNumber.CutSignificantDigits(secondNumber.DigitCount);
                int mark = firstNumber.DigitCount - difference.DigitCount;
                while (true)
                {
                    // One quotient digit per step. Inserting it at index 0 makes it the ones digit
                    // and moves earlier quotient digits up one place.
                    byte count = difference.SmallDivide(secondNumber);
                    result.m_Number.Insert(0, count);
                    // What is left is the partial remainder, which is below the divisor after this
                    // step.
                    difference -= secondNumber.SmallMultiply(count);
                    mark--;
                    // if was shifted to the end
                    if (mark < 0)
                    {
                        break;
                    }
                    // shift and go next
                    difference.m_Number.Insert(0, firstNumber.m_Number[mark]);
                    difference.RemoveLeadingZeros();
                }
                result.IsNegative = firstSign != secondSign;
                // The first window can be smaller than the divisor, which makes the leading
                // quotient digit 0; this strips it.
                result.RemoveLeadingZeros();
                return result;
            }
            finally
            {
                // Writes the field directly so each operand gets back exactly the flag it had on
                // entry.
                firstNumber.m_IsNegative = firstSign;
                secondNumber.m_IsNegative = secondSign;
            }
        }

        /// <summary>
        /// Same long division as Divide, but only the remainder is kept. The remainder takes the
        /// dividend's sign, so −7 % 3 gives −1 and 7 % −3 gives 1.
        /// </summary>
        private static StdBigNumber Modulus(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            bool firstSign = firstNumber.IsNegative;
            bool secondSign = secondNumber.IsNegative;
            firstNumber.IsNegative = false;
            secondNumber.IsNegative = false;
            try
            {
                // division by 0
                if (secondNumber.IsZero)
                {
                    throw new DivideByZeroException("Division by zero in StdBigNumber (Modulus)");
                }
                int cmp = firstNumber.CompareTo(secondNumber);
                if (cmp < 0)
                {
                    // When |a| < |b| the dividend itself is the remainder, copied with its own
                    // sign.
                    return new StdBigNumber(firstNumber) { IsNegative = firstSign };
                }
                else if (cmp == 0)
                {
                    return new StdBigNumber(false);
                }
                // division itself
                StdBigNumber difference = firstNumber.CutSignificantDigits(secondNumber.DigitCount);
                int mark = firstNumber.DigitCount - difference.DigitCount;
                while (true)
                {
                    // Each step leaves the difference as the partial remainder; no quotient digits
                    // are stored.
                    byte count = difference.SmallDivide(secondNumber);
                    difference -= secondNumber.SmallMultiply(count);
                    mark--;
                    // if was shifted to the end
                    if (mark < 0)
                    {
                        break;
                    }
                    // shift and go next
                    difference.m_Number.Insert(0, firstNumber.m_Number[mark]);
                    difference.RemoveLeadingZeros();
                }
                // The setter keeps a zero remainder non-negative even when the dividend was
                // negative.
                difference.IsNegative = firstSign;
                return difference;
            }
            finally
            {
                firstNumber.IsNegative = firstSign;
                secondNumber.IsNegative = secondSign;
            }
        }

        /// <summary>
        /// Multiplies the digits together, ignoring the sign: 234 gives 24, and any 0 digit makes
        /// the result 0. Each int digit is turned into a StdBigNumber by the implicit conversion.
        /// </summary>
        public static StdBigNumber DigitProduct(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            StdBigNumber result = new StdBigNumber(1);
            foreach (int i in number.m_Number)
            {
                result *= i;
            }
            return result;
        }

        /// <summary>
        /// Adds the digits, ignoring the sign: 234 gives 9.
        /// </summary>
        public static StdBigNumber DigitSum(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            StdBigNumber result = new StdBigNumber(0);
            foreach (int i in number.m_Number)
            {
                result += i;
            }
            return result;
        }

        public static bool IsPalindrome(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            // Compares digits from both ends toward the middle, ignoring the sign. A single-digit
            // value is a palindrome.
            int i = 0, j = number.m_Number.Count - 1;
            bool mismatch = false;
            for (; i < j && !mismatch; i++, j--)
            {
                mismatch = number.m_Number[i] != number.m_Number[j];
            }
            return !mismatch;
        }

        /// <summary>
        /// Reverses the digit order and keeps the original sign. Trailing zeros of the input become
        /// leading zeros and are stripped, so 1200 gives 21.
        /// </summary>
        public static StdBigNumber Reverse(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            StdBigNumber result = new StdBigNumber(number);
            for (int i = 0; i < number.m_Number.Count; i++)
            {
                result.m_Number[number.m_Number.Count - 1 - i] = number.m_Number[i];
            }
            result.RemoveLeadingZeros();
            return result;
        }
        #endregion

        #region Operators

        /// <summary>
        /// The strict orderings throw on a null operand instead of ordering null.
        /// </summary>
        public static bool operator <(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            if (firstNumber.CompareTo(secondNumber) < 0)
            {
                return true;
            }
            return false;
        }
        public static bool operator >(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            if (firstNumber.CompareTo(secondNumber) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Two nulls are equal and a null never equals a value; otherwise equality means CompareTo
        /// returns 0.
        /// </summary>
        public static bool operator ==(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null) && ReferenceEquals(secondNumber, null))
            {
                return true;
            }
            if (ReferenceEquals(firstNumber, null))
            {
                return false;
            }
            if (ReferenceEquals(secondNumber, null))
            {
                return false;
            }
            if (firstNumber.CompareTo(secondNumber) == 0)
            {
                return true;
            }
            return false;
        }
        public static bool operator !=(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null) && ReferenceEquals(secondNumber, null))
            {
                return false;
            }
            if (ReferenceEquals(firstNumber, null))
            {
                return true;
            }
            if (ReferenceEquals(secondNumber, null))
            {
                return true;
            }
            if (firstNumber.CompareTo(secondNumber) != 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Two nulls count as ≤ and ≥ each other, while a null against a value makes both &lt;= and
        /// &gt;= false.
        /// </summary>
        public static bool operator <=(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null) && ReferenceEquals(secondNumber, null))
            {
                return true;
            }
            if (ReferenceEquals(firstNumber, null))
            {
                return false;
            }
            if (ReferenceEquals(secondNumber, null))
            {
                return false;
            }
            if (firstNumber.CompareTo(secondNumber) <= 0)
            {
                return true;
            }
            return false;
        }
        public static bool operator >=(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null) && ReferenceEquals(secondNumber, null))
            {
                return true;
            }
            if (ReferenceEquals(firstNumber, null))
            {
                return false;
            }
            if (ReferenceEquals(secondNumber, null))
            {
                return false;
            }
            if (firstNumber.CompareTo(secondNumber) >= 0)
            {
                return true;
            }
            return false;
        }
        public static StdBigNumber operator -(StdBigNumber number)
        {
            // This null test goes through the overloaded ==, which handles null without calling
            // CompareTo.
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            // Negates a copy, so the operand keeps its sign.
            StdBigNumber temp = new StdBigNumber(number);
            temp.Negate();
            return temp;
        }
        public static StdBigNumber operator ++(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            // Returns an incremented copy and leaves the operand object unchanged; C# assigns the
            // result back to the variable for ++x and x++.
            StdBigNumber temp = new StdBigNumber(number);
            temp.AddOne();
            return temp;
        }
        public static StdBigNumber operator --(StdBigNumber number)
        {
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            StdBigNumber temp = new StdBigNumber(number);
            // The int 1 converts implicitly, so this runs Subtract on the copy.
            return temp - 1;
        }
        public static StdBigNumber operator +(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            // All five binary operators check for null first, because the private routines read
            // operand fields directly.
            return StdBigNumber.Add(firstNumber, secondNumber);
        }
        public static StdBigNumber operator -(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            return StdBigNumber.Subtract(firstNumber, secondNumber);
        }
        public static StdBigNumber operator *(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            return StdBigNumber.Multiply(firstNumber, secondNumber);
        }
        public static StdBigNumber operator /(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            return StdBigNumber.Divide(firstNumber, secondNumber);
        }
        public static StdBigNumber operator %(StdBigNumber firstNumber, StdBigNumber secondNumber)
        {
            if (ReferenceEquals(firstNumber, null))
            {
                throw new ArgumentNullException("firstNumber");
            }
            if (ReferenceEquals(secondNumber, null))
            {
                throw new ArgumentNullException("secondNumber");
            }
            return StdBigNumber.Modulus(firstNumber, secondNumber);
        }
        #endregion

        #region Conversion operators

        public static implicit operator int(StdBigNumber number)
        {
            int result;
            // Round-trips through the decimal text, so any value outside the int range throws
            // instead of wrapping.
            if (int.TryParse(number.ToString(), out result))
            {
                return result;
            }
            throw new Exception("Unable to convert StdBigNumber " + number.ToString() + " to integer");
        }

        public static implicit operator StdBigNumber(int number)
        {
            return new StdBigNumber(number);
        }

        /// <summary>
        /// A null string produces zero, because Initialize maps null to "0".
        /// </summary>
        public static implicit operator StdBigNumber(string number)
        {
            return new StdBigNumber(number);
        }

        #endregion

        #region Conversions

        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Object;
        }

        /// <summary>
        /// Any non-zero value, positive or negative, is true.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            if (IsZero)
            {
                return false;
            }
            return true;
        }
        byte IConvertible.ToByte(IFormatProvider provider)
        {
            // Only single non-negative digits, 0 through 9, convert; a larger value throws even
            // when it would fit in a byte.
            if (m_Number.Count == 1 && !IsNegative)
            {
                return m_Number[0];
            }
            throw new InvalidCastException(string.Format("Cannot convert {0} to byte because the values are incompatible", ToString()));
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            if (m_Number.Count == 1 && !IsNegative)
            {
                // Convert.ToChar on a byte gives the character with that code, so the digit 7
                // becomes the character with code 7, not '7'.
                return Convert.ToChar(m_Number[0]);
            }
            throw new InvalidCastException(string.Format("Cannot convert {0} to char because the values are incompatible", ToString()));
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            try
            {
                // The value is used as a tick count; conversion failures from ToInt64 are reported
                // again as a DateTime conversion failure.
                return new DateTime(((IConvertible)this).ToInt64(provider));
            }
            catch (InvalidCastException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to DateTime because the values are incompatible", ToString()));
            }
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            try
            {
                // Like the numeric conversions below, this parses the decimal text with Convert
                // and reports overflow as InvalidCastException.
                return Convert.ToDecimal(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to Decimal because the values are incompatible", ToString()));
            }
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            try
            {
                return Convert.ToDouble(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to Double because the values are incompatible", ToString()));
            }
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            try
            {
                return Convert.ToInt16(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to Int16 because the values are incompatible", ToString()));
            }
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            try
            {
                return Convert.ToInt32(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to Int32 because the values are incompatible", ToString()));
            }
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            try
            {
                return Convert.ToInt64(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to Int64 because the values are incompatible", ToString()));
            }
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            try
            {
                return Convert.ToSByte(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to sbyte because the values are incompatible", ToString()));
            }
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            try
            {
                return Convert.ToSingle(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to float because the values are incompatible", ToString()));
            }
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            return ToString();
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // Hands the decimal text to Convert.ChangeType, so the target type must accept
            // conversion from a string.
            return Convert.ChangeType(ToString(), conversionType);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            try
            {
                return Convert.ToUInt16(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to UInt16 because the values are incompatible", ToString()));
            }
        }
        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            try
            {
                return Convert.ToUInt32(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to UInt32 because the values are incompatible", ToString()));
            }
        }
        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            try
            {
                return Convert.ToUInt64(ToString());
            }
            catch (OverflowException)
            {
                throw new InvalidCastException(string.Format("Cannot convert {0} to UInt64 because the values are incompatible", ToString()));
            }
        }

        /// <summary>
        /// Orders first by sign, then by digit count, then digit by digit from the most significant
        /// end. The digit-count step is only valid because values carry no leading zeros and zero
        /// is never negative.
        /// </summary>
        int IComparable<StdBigNumber>.CompareTo(StdBigNumber other)
        {
            if (ReferenceEquals(other, null))
            {
                throw new ArgumentNullException("other");
            }

            // Handle sign
            if (other.IsNegative && !IsNegative)
            {
                return 1;
            }
            else if (!other.IsNegative && IsNegative)
            {
                return -1;
            }
            // Compare digits count
            int sign = 1;
            // For two negatives the order of magnitudes is reversed, so each later result is
            // multiplied by −1.
            if (IsNegative)
            {
                sign *= -1;
            }
            if (other.DigitCount > DigitCount)
            {
                return -sign;
            }
            else if (other.DigitCount < DigitCount)
            {
                return sign;
            }

            // Compare digit by digit
            for (int i = DigitCount - 1; i >= 0; i--)
            {
                // The result is the scaled digit difference, not just −1, 0 or 1. For −12 against
                // −15: (2 − 5)·(−1) = 3 > 0, so −12 ranks above −15.
                int tDigit = GetDigit(i);
                int oDigit = other.GetDigit(i);
                if (tDigit != oDigit)
                {
                    return (tDigit - oDigit) * sign;
                }
            }
            return 0;
        }

        public int CompareTo(StdBigNumber other)
        {
            if (ReferenceEquals(other, null))
            {
                throw new ArgumentNullException("other");
            }
            // Public form of the same comparison, used by the operators and Equals.
            return ((IComparable<StdBigNumber>)this).CompareTo(other);
        }

        #endregion

        #region IIntegerBigNumber implementations

        public IBigNumber IAdd(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            // The as cast turns an IBigNumber of any other type into null, which then makes the +
            // operator throw ArgumentNullException; ISub, IMul, IDiv, IMod and ISmaller do the
            // same.
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this + sndStdBigNumber;
        }
        public IBigNumber ISub(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this - sndStdBigNumber;
        }

        public IBigNumber IMul(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this * sndStdBigNumber;
        }

        public IBigNumber IDiv(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this / sndStdBigNumber;
        }
        public IBigNumber IMod(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this % sndStdBigNumber;
        }
        public IBigNumber IClone()
        {
            // Deep copy, so the clone can be changed in place without affecting this instance.
            return new StdBigNumber(this);
        }
        public IBigNumber IConstruct(string number)
        {
            // Builds a new number from the text and does not use this instance's value.
            return new StdBigNumber(number);
        }
        public void IAbs()
        {
            // Changes this instance in place instead of returning a new number.
            IsNegative = false;
        }
        public bool IEqual(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            // An argument of another type becomes null here, and == then returns false instead of
            // throwing.
            return this == sndStdBigNumber;
        }
        public bool ISmaller(IBigNumber second)
        {
            if (ReferenceEquals(second, null))
            {
                throw new ArgumentNullException("second");
            }
            StdBigNumber sndStdBigNumber = second as StdBigNumber;
            return this < sndStdBigNumber;
        }
        #endregion
    }
}
