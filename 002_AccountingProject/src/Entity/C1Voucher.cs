/*
 * Holds one voucher record as a plain mutable object. Each private field is exposed through a
 * public get/set property that reads and writes it directly, with no validation, conversion or
 * change tracking. Callers fill it and read it back value by value, and nothing in the class
 * checks that the values agree with each other, such as dates against one another or amounts
 * against a paid flag.
 */
using System;

namespace AccountingProject.Entity
{
    public class C1Voucher
    {
        /// <summary>
        /// Until a setter runs, fields keep language defaults: the int and decimal hold zero, every
        /// DateTime holds DateTime.MinValue and every string holds null. A caller reading an
        /// unfilled instance gets those values rather than an error.
        /// </summary>
        int id;
        DateTime vchrecdate;
        string cvtype;
        string cvno;
        /// <summary>
        /// Stored as decimal, so amounts keep exact base-10 digits with no binary rounding; no
        /// range or sign check is applied.
        /// </summary>
        decimal cvamount;
        DateTime cvvadetarih;
        DateTime cvverilistarih;
        string vchoduyecektur;
        string vchsenetuzyazanad;
        string vchdetail;
        string vchselahiyetlimahkeme;
        string vchodeyeceekadsoyad;
        string vchodeyecekvergidairesi;
        string vchodeyecekvergino;
        string vchodeyecektcno;
        string vchodeyecekadres;
        string vchkefiladsoyad;
        string vchkefilvergidairesi;
        string vchkefilvergino;
        string vchkefiltcno;
        string vchkefiladres;
        string vchpath;
        string cvispayed;
        string vchisok;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime VchRecDate
        {
            get { return vchrecdate; }
            set { vchrecdate = value; }
        }

        public string CVType
        {
            get { return cvtype; }
            set { cvtype = value; }
        }

        public string CVNo
        {
            get { return cvno; }
            set { cvno = value; }
        }

        public decimal CVAmount
        {
            get { return cvamount; }
            set { cvamount = value; }
        }

        public DateTime CVVadeTarih
        {
            get { return cvvadetarih; }
            set { cvvadetarih = value; }
        }

        public DateTime CVVerilisTarih
        {
            get { return cvverilistarih; }
            set { cvverilistarih = value; }
        }

        /// <summary>
        /// This property reads and writes the field vchodeyecektur rather than a field named after
        /// the property, so a change to one must follow this pairing.
        /// </summary>
        public string VchAhzolusTur
        {
            get { return vchoduyecektur; }
            set { vchoduyecektur = value; }
        }

        public string VchSenetUzYazanAd
        {
            get { return vchsenetuzyazanad; }
            set { vchsenetuzyazanad = value; }
        }

        public string VchDetail
        {
            get { return vchdetail; }
            set { vchdetail = value; }
        }

        public string VchSelahiyetliMahkeme
        {
            get { return vchselahiyetlimahkeme; }
            set { vchselahiyetlimahkeme = value; }
        }

        public string VchOdeyecekAdSoyad
        {
            get { return vchodeyeceekadsoyad; }
            set { vchodeyeceekadsoyad = value; }
        }

        public string VchOdeyecekVergiDairesi
        {
            get { return vchodeyecekvergidairesi; }
            set { vchodeyecekvergidairesi = value; }
        }

        public string VchOdeyecekVergiNo
        {
            get { return vchodeyecekvergino; }
            set { vchodeyecekvergino = value; }
        }

        public string VchOdeyecekTCNo
        {
            get { return vchodeyecektcno; }
            set { vchodeyecektcno = value; }
        }

        public string VchOdeyecekAdres
        {
            get { return vchodeyecekadres; }
            set { vchodeyecekadres = value; }
        }

        public string VchKefilAdSoyad
        {
            get { return vchkefiladsoyad; }
            set { vchkefiladsoyad = value; }
        }

        public string VchKefilVergiDairesi
        {
            get { return vchkefilvergidairesi; }
            set { vchkefilvergidairesi = value; }
        }

        public string VchKefilVergiNo
        {
            get { return vchkefilvergino; }
            set { vchkefilvergino = value; }
        }

        public string VchKefilTCNo
        {
            get { return vchkefiltcno; }
            set { vchkefiltcno = value; }
        }

        public string VchKefilAdres
        {
            get { return vchkefiladres; }
            set { vchkefiladres = value; }
        }

        /// <summary>
        /// The path is kept as plain text; nothing here checks that it exists or is well formed.
        /// </summary>
        public string VchPath
        {
            get { return vchpath; }
            set { vchpath = value; }
        }

        /// <summary>
        /// Held as a string rather than a bool, so the class fixes no encoding for this flag; any
        /// text, including null, is stored and returned unchanged.
        /// </summary>
        public string CVIsPayed
        {
            get { return cvispayed; }
            set { cvispayed = value; }
        }

        /// <summary>
        /// Like CVIsPayed, a string-valued flag with no encoding enforced here.
        /// </summary>
        public string VchIsOk
        {
            get { return vchisok; }
            set { vchisok = value; }
        }
    }
}
