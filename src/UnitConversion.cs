namespace Assets.Script.Tools
{
    /// <summary>
    /// 数量单位换算
    /// </summary>
    public static class UnitConversion
    {
        /// <summary>
        /// Counts under 10000 are written as they are; larger ones in 万 (10^4) or 亿 (10^8) with
        /// one decimal, a trailing .0 dropped: 9999, 1.2万, 3亿.
        /// </summary>
        public static string CountToString(int count)
        {
            long abs = System.Math.Abs((long)count);
            if (abs < 10000)
                return count.ToString();
            if (abs < 100000000)
                return (count / 10000.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "万";
            return (count / 100000000.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "亿";
        }
    }
}
