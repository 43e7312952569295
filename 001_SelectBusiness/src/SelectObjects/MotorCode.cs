/*
 * Holds one motor code record built from positional constructor arguments. It can scale a value
 * from a native motor to this one by the ratio of their moc factors.
 */
namespace SelectBusiness.SelectObjects
{
    public class MotorCode
    {

        /// <summary>
        /// Copies each argument into the property of matching position, and the constructor does no
        /// checking.
        /// </summary>
        public MotorCode(int anID, string aName, string desc, string aValue, string aConnect, string anOnline, double aMocFactor)
        {
            index = anID;
            name = aName;
            description = desc;
            value = aValue;
            connect = aConnect;
            online = anOnline;
            mocFactor = aMocFactor;

        }

        public int index { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string value { get; set; }
        public string connect { get; set; }
        public string online{ get; set; }
        public double mocFactor { get; set; }

        /// <summary>
        /// Gives mocFactor divided by the native motor's factor, for example 1.2 / 0.8 = 1.5, and
        /// gives 1 when the native motor is null or its factor is 0, rather than dividing by zero.
        /// </summary>
        public double currentFactor(MotorCode nativeMotor)
        {
            if (nativeMotor != null && nativeMotor.mocFactor != 0)
                return mocFactor / nativeMotor.mocFactor;
            else return 1;
        }
    }
}
