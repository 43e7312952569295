/*
 * Solves the normal equations for linear coefficients. Each DataPoint supplies one input per
 * coefficient and an observed output, and the sums of input products and input-output products go
 * into a 1-based augmented matrix A. A is reduced by row swaps and row scaling into L, then
 * back-substituted into coefficients. Too few points return false with all coefficients zero, and
 * any exception also returns false.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class PolynomialFit
    {
        /// <summary>
        /// inputValues needs at least numberCoefficients entries. Fit never uses fittedValue.
        /// </summary>
        public struct DataPoint
        {
            public double[] inputValues;
            public double outputValue;
            public double fittedValue;
        }

        public static bool Fit(int numberCoefficients, ref List<DataPoint> dataList, out double[] coefficients)
        {
            coefficients = new double[numberCoefficients];
            int i;
            for (i = 0; i < numberCoefficients; i++)
            {
                coefficients[i] = 0.0;
            }
            // At least one more point than coefficients is required, so three coefficients with
            // three points return false.
            if (numberCoefficients >= dataList.Count)
            {
                return false;
            }

            try
            {
                double[,] L = new double[numberCoefficients + 3, numberCoefficients + 4];  // L = scaled rows
                double[,] A = new double[numberCoefficients + 3, numberCoefficients + 4];  // A = "augmented" covariance matrix
                for (i = 0; i < numberCoefficients + 2; i++)
                {
                    for (int ii = 0; ii < numberCoefficients + 3; ii++)
                    {
                        L[i, ii] = 0.0;
                        A[i, ii] = 0.0;
                    }
                }

                int numCoeffPlusOne = numberCoefficients + 1;

                // Find the sums
                A[1, 1] = dataList.Count;
                foreach (DataPoint dp in dataList)
                {
                    for (int row = 1; row <= numberCoefficients; row++)
                    {
                        for (int col = 1; col <= numberCoefficients; col++)
                        {
                            A[row, col] = A[row, col] + dp.inputValues[row - 1] * dp.inputValues[col - 1];
                        }
                        A[row, numCoeffPlusOne] = A[row, numCoeffPlusOne] + dp.inputValues[row - 1] * dp.outputValue;
                    }
                }
                // This replaces the accumulated sum of inputValues[0] squared with the point
                // count; the two agree when every inputValues[0] is 1.
                A[1, 1] = dataList.Count;

                // Gaussian elimination
                for (int k = 1; k <= numberCoefficients - 1; k++)
                {
                    double Maxi;
                    double Maxj;
                    // Any lower row with a larger column-k magnitude than the diagonal is swapped
                    // into row k.
                    Maxi = Math.Abs(A[k, k]);
                    double dummy;
                    for (int i1 = k + 1; i1 <= numberCoefficients; i1++)
                    {
                        dummy = Math.Abs(A[i1, k]);
                        if (dummy <= Maxi)
                            continue;
                        for (int ii1 = k; ii1 <= numCoeffPlusOne; ii1++)
                        {
                            dummy = A[i1, ii1];
                            A[i1, ii1] = A[k, ii1];
                            A[k, ii1] = dummy;
                        }
                    }
                    // Each row from k down is divided by its column-k entry into L. Rows below k
                    // become their scaled row minus scaled row k, which zeroes column k. A row
                    // whose column-k entry is 0 is left as it is.
                    for (int j = k; j <= numberCoefficients; j++)
                    {
                        Maxj = A[j, k];
                        for (int jj = k; jj <= numCoeffPlusOne; jj++)
                        {
                            if (Maxj == 0.0)
                            {
                                break;
                            }
                            L[j, jj] = A[j, jj] / Maxj;
                            if (j != k)
                            {
                                A[j, jj] = L[j, jj] - L[k, jj];
                            }
                        }
                    }
                }

                // Back substitution
                coefficients[numberCoefficients - 1] = A[numberCoefficients, numCoeffPlusOne] / A[numberCoefficients, numberCoefficients];
                // Earlier coefficients come from the L rows, whose diagonal is 1. With one
                // coefficient, every inputValues[0] = 1 and outputs 2, 4 and 6, the coefficient is
                // 12/3 = 4.
                for (int m1 = numberCoefficients - 1; m1 > 0; m1--)
                {
                    for (int n1 = m1 + 1; n1 <= numberCoefficients; n1++)
                    {
                        L[m1, numCoeffPlusOne] = L[m1, numCoeffPlusOne] - coefficients[n1 - 1] * L[m1, n1];
                    }
                    coefficients[m1 - 1] = L[m1, numCoeffPlusOne];
                }
            }
            catch (Exception)
            {
                // Only a thrown exception reaches this point, such as a short inputValues array.
                // Division by zero in doubles yields infinity or NaN instead of throwing.
                return false;
            }

            return true;
        }
    }

}
