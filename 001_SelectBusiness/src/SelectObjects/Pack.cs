/*
 * Suggests how many units of each model make up a pack that meets a capacity requirement, writing
 * the counts into each model's SuggestedPackNumber. Every model is first calculated under the
 * given conditions; models whose result is not below HighCond are left out with a count of zero.
 * The scans pick the first model in list order whose primary value exceeds a target, so with an
 * ascending list that is the smallest model above it. Depending on the number of model types,
 * there are three strategies: a single closest model, a greedy fill, or an exhaustive search over
 * two or three distinct models.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    #region Pack

    /// <summary>Class that represents a single association of a BaseModel and a particular MechDataIndex</summary>
    public class Pack
    {
        #region Public Methods

        public static void SuggestPack(ref List<BaseModel> aList, double requirement, double minimum, int numberModelTypes, int totalNumberModels, OpConditions opConditions, ProductClass prodCat)
        {
            List<BaseModel> modelList = new List<BaseModel>();

            // Counts are reset and models calculated before any choice, so the primary values
            // compared later reflect these operating conditions.
            foreach (var model in aList)
            {
                model.SuggestedPackNumber = 0;
                if (model.calculate(opConditions, prodCat) < ErrorCode.HighCond)
                {
                    modelList.Add(model);
                }
            }
            int N = modelList.Count;
            // With no usable model nothing is suggested and all counts stay zero.
            if (N == 0)
            {
                return;
            }

            BaseModel theModel = modelList[0];

            // Single type: each unit should supply requirement / totalNumberModels, for example 30
            // over 3 gives 10. The first model above that target is compared with the one before
            // it, and the closer one wins, with ties going to the larger model. For values 8 and
            // 11 against target 10, the 11 wins because it is 1 away versus 2. If no model exceeds
            // the target, index reaches N and the last model is compared with itself, so the last
            // model is chosen.
            if (numberModelTypes == 1)
            {
                theModel = null;
                double target = requirement / totalNumberModels;
                int index = 0;
                bool notDone = true;
                while (notDone && index < N)
                {
                    theModel = modelList[index];
                    if (theModel.getPrimaryValue(prodCat) > target)
                    {
                        notDone = false;
                    }
                    else
                    {
                        index++;
                    }

                }
                if (index > 0)
                {
                    BaseModel thePrev = modelList[index - 1];
                    if ((target - thePrev.getPrimaryValue(prodCat)) < (theModel.getPrimaryValue(prodCat) - target))
                    {
                        theModel = thePrev;
                    }
                }
                if (theModel != null)
                {
                    theModel.SuggestedPackNumber = totalNumberModels;
                    return;
                }

            }
            else
            {
                // if there are enough options or more than 3 types the answer is easier and faster
                if (numberModelTypes == totalNumberModels || numberModelTypes > 3)
                {
                    int countNumber = totalNumberModels;
                    double currentRequirement = requirement;
                    while (countNumber > 0)
                    {
                        double target;
                        if (countNumber == 1)
                            target = currentRequirement;
                        else if (countNumber == 2)
                            target = 2.0 * currentRequirement / 3.0;
                        else
                            target = currentRequirement / 2.0;
                        int index = 0;
                        bool notDone = true;
                        while (notDone && index < modelList.Count)
                        {
                            theModel = modelList[index];
                            if (theModel.getPrimaryValue(prodCat) > target)
                            {
                                notDone = false;
                            }
                            else
                            {
                                index++;
                            }

                        }

                        // += lets one model be picked at several steps and accumulate a count.
                        theModel.SuggestedPackNumber += 1;
                        currentRequirement -= theModel.getPrimaryValue(prodCat);
                        countNumber--;
                    }
                    return;
                }
                else
                {
                    // Exhaustive search over distinct list positions and every split of
                    // totalNumberModels into counts. The first combination is kept. While the best
                    // total is below the requirement, any larger total replaces it; once it is
                    // above, only a smaller total that is still above replaces it. A best total
                    // exactly equal to the requirement is never replaced.
                    int bestCount1 = 0;
                    int bestCount2 = 0;
                    int bestCount3 = 0;
                    int assignedIndex1 = -1;
                    int assignedIndex2 = -1;
                    int assignedIndex3 = -1;

                    double bestTotal = 0.0;

                    for (int index1 = 0; index1 < N; index1++)
                    {
                        BaseModel model1 = modelList[index1];
                        // The first and third models must reach minimum, while the second must
                        // strictly exceed it.
                        if (model1.getPrimaryValue(prodCat) >= minimum)
                        {
                            for (int index2 = index1 + 1; index2 < N; index2++)
                            {
                                BaseModel model2 = modelList[index2];
                                BaseModel model3 = model2;

                                if (model2.getPrimaryValue(prodCat) > minimum)
                                {
                                    if (numberModelTypes == 2)
                                    {
                                        // For two types count1 runs from 1 to totalNumberModels −
                                        // 1 and count2 takes the rest. For example, a total of 4
                                        // gives the splits (1,3), (2,2) and (3,1).
                                        for (int count1 = 1; count1 < totalNumberModels - numberModelTypes + 2; count1++)
                                        {
                                            if (numberModelTypes == 2)
                                            {
                                                int count3 = 0;
                                                int count2 = (totalNumberModels - count1);

                                                bool takeThis = false;
                                                double total =
                                                    count1 * model1.getPrimaryValue(prodCat) +
                                                    count2 * model2.getPrimaryValue(prodCat) +
                                                    count3 * model3.getPrimaryValue(prodCat);
                                                if (bestTotal == 0)
                                                    takeThis = true;
                                                if (bestTotal < requirement && total > bestTotal)
                                                    takeThis = true;

                                                if (bestTotal > requirement && total > requirement && total < bestTotal)
                                                    takeThis = true;

                                                if (takeThis)
                                                {
                                                    bestTotal = total;
                                                    bestCount1 = count1;
                                                    bestCount2 = count2;
                                                    bestCount3 = count3;
                                                    assignedIndex1 = index1;
                                                    assignedIndex2 = index2;
                                                    // Here 0 stands for "no third model". Because
                                                    // bestCount3 is 0 in this branch, list position 0
                                                    // still ends with zero unless it is the first
                                                    // choice, which is checked before the third.
                                                    assignedIndex3 = 0;	// means no model3 !!
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int index3 = index2 + 1; index3 < N; index3++)
                                        {
                                            model3 = modelList[index3];

                                            if (model3.getPrimaryValue(prodCat) >= minimum)
                                            {
                                                // For three types every count is at least 1. For
                                                // example, a total of 4 gives (1,1,2), (1,2,1) and
                                                // (2,1,1).
                                                for (int count1 = 1; count1 < totalNumberModels - numberModelTypes + 2; count1++)
                                                {
                                                    for (int count2 = 1; count2 < totalNumberModels - count1; count2++)
                                                    {
                                                        int count3 = (totalNumberModels - count1 - count2);

                                                        bool takeThis = false;
                                                        double total =
                                                            count1 * model1.getPrimaryValue(prodCat) +
                                                            count2 * model2.getPrimaryValue(prodCat) +
                                                            count3 * model3.getPrimaryValue(prodCat);
                                                        if (bestTotal == 0)
                                                            takeThis = true;
                                                        if (bestTotal < requirement && total > bestTotal)
                                                            takeThis = true;

                                                        if (bestTotal > requirement && total > requirement && total < bestTotal)
                                                            takeThis = true;

                                                        if (takeThis)
                                                        {
                                                            bestTotal = total;
                                                            bestCount1 = count1;
                                                            bestCount2 = count2;
                                                            bestCount3 = count3;
                                                            assignedIndex1 = index1;
                                                            assignedIndex2 = index2;
                                                            assignedIndex3 = index3;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // All counts are rewritten so only the chosen positions keep a number. If no
                    // combination passed the minimum checks, the indexes stay −1 and every model
                    // ends at zero.
                    for (int clearIndex = 0; clearIndex < N; clearIndex++)
                    {

                        theModel = modelList[clearIndex];
                        theModel.SuggestedPackNumber = 0;
                        if (clearIndex == assignedIndex1)
                        {
                            theModel.SuggestedPackNumber = bestCount1;
                        }
                        else if (clearIndex == assignedIndex2)
                        {
                            theModel.SuggestedPackNumber = bestCount2;
                        }
                        else if (clearIndex == assignedIndex3)
                        {
                            theModel.SuggestedPackNumber = bestCount3;
                        }
                    }
                }
            }
        }

        #endregion Public Methods
    }

    #endregion Pack
}
