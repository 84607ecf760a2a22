/*
 * Plain data row holding ids, a pool type and subtype, jagged int arrays for single and multiple
 * draws, and further counters, ids and text fields.
 */
using UnityEngine;

public class EggTypeTable
{
    public int    ID;
    public int PrizePoolType;
    public int subtype;
    public int[][] oneLuckyDraw;
    public int[][] multipleLotteryDraw;
    public int freeDraw;
    public int replace;
    public int newSerTime;
    public string limitedOpening;
    public int cycle;
    public int previewId;
    public string cumulativeRewards;
    public int cumulativeUpperLimit;
    public string totalPreId;
}
