/*
 * Holds a currency code and an amount and formats them for display. A few known currencies get
 * their symbols; any other code is used as a prefix.
 */
using UnityEngine;

public class PriceVO {
	public PriceVO(string currencyISOcode, decimal price) {
		CurrencyISOCode = currencyISOcode;
		Price = price;
	}
	public string CurrencyISOCode { get; private set; }
	public decimal Price { get; private set; }
	
	public override string ToString()
	{
		// "F" uses the current culture's fixed-point digits. The fallback drops trailing zeros, so
		// 4.50 in SEK becomes "SEK 4.5", and JPY prints the amount unformatted.
		if (CurrencyISOCode == "USD" || CurrencyISOCode == "CAD" || CurrencyISOCode == "AUD" || CurrencyISOCode == "MXN")
		{
			return "$" + Price.ToString("F");
		}
		else if (CurrencyISOCode == "EUR")
		{
			return Price.ToString("F") + " €";
		}
		else if (CurrencyISOCode == "GBP")
		{
			return "£" + Price.ToString("F");
		}
		else if (CurrencyISOCode == "JPY")
		{
			return "¥" + Price.ToString();
		}
		else if (CurrencyISOCode == "PLN")
		{
			return Price.ToString("F") + " zł";
		}
		else
		{
			return CurrencyISOCode + " " + Price.ToString("0.##");
		}
	}
}
