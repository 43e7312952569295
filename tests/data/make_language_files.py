#!/usr/bin/env python3
"""Writes 013_SelectDesktop/Languages/CUSTOMER/en.csv and de.csv (key,value per line, UTF-8 with
BOM) holding every key that the code and the generated reports look up. Run from the repository
root. English texts come from the keys' words; German ones word by word."""
import glob, os, re

sources = [f for d in ("001_SelectBusiness", "008_DataManager", "009_FileReader", "013_SelectDesktop")
           for f in glob.glob(d + "/src/**/*.*", recursive=True)]
keys = set()
for path in sources:
    text = open(path, encoding="utf-8", errors="replace").read()
    keys.update(re.findall(r"\[key\.([A-Za-z0-9_]+)\]", text))
    keys.update(re.findall(r'GetTranslatedWord\([^,()]+,\s*"([A-Za-z0-9_]+)"', text))
    keys.update(re.findall(r'RefrigerantDetailsItemViewModel\("([A-Za-z0-9_]+)"', text))

enums = open("001_SelectBusiness/src/SelectObjects/Enums.cs").read()


def members(name):
    body = enums[enums.index("enum " + name):]
    return re.findall(r"^\s+([A-Za-z0-9_]+)\s*(?:=|,|$)", body[:body.index("}")], re.M)


errors = members("ErrorCode")
keys.update(members("Params") + errors + members("ErpFilterOptions") + members("ModelFilterOptions"))
keys.update("Error_%s_popup" % e for e in errors)
keys.update(p + q for p in ("", "Declared") for q in ("CoolingCapacity", "PowerInput", "COP"))
keys.update(["OK", "InvalidVersion", "InvalidKey", "NoKeyFile", "KeyExpired"])
# CurrencyViewModel names each currency of the list by its key
keys.update("Currency_" + line.split("|")[0] for line in open("001_SelectBusiness/src/Resources/Currencies.txt") if "|" in line)
# the Website button opens this word as an address
LINKS = {"VelledexLogoLink": "http://velledex.example/"}


def words(key):
    key = key.replace("_popup", "").replace("Error_", "Error ")
    return re.sub(r"(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])|_", " ", key).split()


def english(key):
    if key in LINKS:
        return LINKS[key]
    if key.startswith("Country_"):
        return COUNTRIES[key[len("Country_"):]]
    w = words(key)
    return " ".join([w[0]] + [x if x.isupper() else x.lower() for x in w[1:]])


GERMAN = dict(x.split(":") for x in """temperature:Temperatur capacity:Kälteleistung power:Leistungsaufnahme
input:Aufnahme evaporating:Verdampfungs condensing:Verflüssigungs pressure:Druck current:Strom mass:Massen
flow:strom superheat:Überhitzung subcooling:Unterkühlung liquid:Flüssigkeits suction:Sauggas gas:Gas
return:Rückführ discharge:Heißgas high:Hoch low:Niedrig error:Fehler model:Modell models:Modelle
refrigerant:Kältemittel compressor:Verdichter compressors:Verdichter unit:Einheit units:Einheiten
ambient:Umgebungs efficiency:Wirkungsgrad heat:Wärme rejection:abgabe data:Daten version:Version
date:Datum project:Projekt name:Name company:Firma address:Adresse country:Land phone:Telefon
number:Nummer email:E-Mail contact:Kontakt details:Angaben report:Bericht page:Seite of:von
speed:Drehzahl load:Last loading:Last envelope:Einsatzgrenze application:Anwendung no:Kein and:und
at:bei total:Gesamt annual:Jährlicher electricity:Strom consumption:verbrauch seasonal:Saisonale
energy:Energie performance:Leistungs ratio:zahl rated:Nenn declared:Angegebene cooling:Kühl
motor:Motor accessories:Zubehör included:enthalten technical:Technische electrical:Elektrische
mechanical:Mechanische weight:Gewicht voltage:Spannung frequency:Frequenz supply:Versorgung
selection:Auswahl list:Liste table:Tabelle tables:Tabellen point:Punkt mid:Mittel dew:Tau
bubble:Siede cond:Verfl. evap:Verd. all:Alle invalid:Ungültig key:Schlüssel file:Datei
expired:abgelaufen preliminary:Vorläufige customer:Kunde user:Benutzer volume:Volumen
displacement:Hubvolumen swept:Hub difference:Differenz coefficient:Koeffizient enthalpy:Enthalpie
specific:Spezifisches vapour:Dampf sat:Gesättigter with:mit required:Geforderte""".split())


def german(key):
    if key in LINKS:
        return LINKS[key]
    if key.startswith("Country_"):
        return GERMAN[key.lower()]
    return " ".join(GERMAN.get(x.lower(), x) for x in words(key))


def quoted(value):
    return '"%s"' % value if "," in value else value


# the country list of the data set, named as in the old-country-names list
COUNTRIES = dict(line.strip().split("|") for line in open("001_SelectBusiness/src/Resources/old-country-names.txt") if "|" in line)
COUNTRIES_DE = dict(x.split(":") for x in """AT:Österreich BE:Belgien CH:Schweiz DE:Deutschland DK:Dänemark ES:Spanien FR:Frankreich
GB:Vereinigtes_Königreich IT:Italien NL:Niederlande NO:Norwegen PL:Polen SE:Schweden US:Vereinigte_Staaten""".split())
for code in (line.strip() for line in open("013_SelectDesktop/Data/CUSTOMER/countries.txt") if line.strip()):
    GERMAN["country_" + code.lower()] = COUNTRIES_DE[code].replace("_", " ")
    keys.add("Country_" + code)


folder = "013_SelectDesktop/Languages/CUSTOMER"
os.makedirs(folder, exist_ok=True)
for code, text in (("en", english), ("de", german)):
    with open(os.path.join(folder, code + ".csv"), "w", encoding="utf-8-sig") as f:
        f.writelines("%s,%s\n" % (k, quoted(text(k))) for k in sorted(keys))
