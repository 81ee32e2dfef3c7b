/*
 * Regenerates play tickets over time, up to five. Summon stores the login time, the current time,
 * the ticket count and extra seconds. StartTicketCheck then turns the elapsed time into tickets
 * via SetActionPoint. The first time it runs, it also loops once a second, adding a ticket
 * whenever more than six minutes accrue and publishing the countdown in timerString.
 */
using UnityEngine;
using System.Collections;
using System;

public class TicketAgent : Singleton<TicketAgent>
{
	private const int MAX_TICKET = 5;
	private const int TICKET_MINUTE = 6;

	private static int ticket;

	private static DateTime loggedDate;
	private static DateTime nowDate;

	private static int actionSeconds = 0;

    public static string timerString = string.Empty;
	public static TimeSpan lifeTimer = TimeSpan.FromSeconds(0);
	private static bool isStarted = false;

	public static bool isTiktok = false;

	public static void Summon(DateTime _loggedDate, DateTime _nowDate, int _ticket, int _actionSeconds)
	{
		loggedDate = _loggedDate;
		nowDate = _nowDate;
		ticket = _ticket;
		actionSeconds = _actionSeconds;
    }

	public static void AddMaxTicket()
	{
		// This only raises the count to the maximum, never lowers it, and writes no log entry.
		if (ticket < MAX_TICKET)
		{
			ticket = MAX_TICKET;
		}
    }

	public static void AddTicketCount(int _count)
	{
		// There is no cap here, so the count can go above MAX_TICKET.
		ticket += _count;
		Secretary.AddLog_ADDTICKET(_count, ticket);
    }

	public static bool UseTicket()
	{
		if (ticket <= 0)
		{
			return false;
		}

		ticket--;
		Secretary.AddLog_USETICKET(ticket);

		return true;
	}

	public static IEnumerator StartTicketCheck()
	{
        SetActionPoint();
		TimeSpan maxTimer = TimeSpan.FromMinutes(TICKET_MINUTE);
		TimeSpan downTimer = TimeSpan.FromMinutes(TICKET_MINUTE);

		// The guard means later calls still recompute tickets but never start a second loop.
		if (!isStarted)
		{
			isStarted = true;
			while (true)
			{
				if (ticket < MAX_TICKET)
				{
					lifeTimer += TimeSpan.FromSeconds(1);

					// The check is strictly greater, so the ticket arrives on the tick where the
					// timer reaches 6:01.
					if (lifeTimer.TotalMinutes > TICKET_MINUTE)
					{
						AddTicketCount(1);
						lifeTimer = TimeSpan.FromSeconds(0);
					}

					downTimer = maxTimer - lifeTimer;
					timerString = string.Format("{0:00}:{1:00}", downTimer.Minutes, downTimer.Seconds);
				}
				else
				{
					lifeTimer = TimeSpan.FromSeconds(0);
					timerString = string.Empty;
				}
				yield return new WaitForSeconds(1);
			}
		}
	}

	private static void SetActionPoint()
	{
		lifeTimer = nowDate - loggedDate;
        lifeTimer = lifeTimer.Add(TimeSpan.FromSeconds(actionSeconds));

        // Example: logged at 10:00, now 10:20, with 30 extra seconds gives 20.5 minutes, which is
        // 3 tickets. From 1 ticket that makes 4, with 2.5 minutes carried over; from 3 tickets it
        // would cap at 5 and reset the timer.
        int _count = (int)(lifeTimer.TotalMinutes / TICKET_MINUTE);

        if (ticket < MAX_TICKET)
        {
            if (ticket + _count > MAX_TICKET)
            {
                ticket = MAX_TICKET;
                lifeTimer = TimeSpan.FromSeconds(0);
            }
            else
            {
                ticket += _count;
                lifeTimer += TimeSpan.FromMinutes(-TICKET_MINUTE * _count);
            }
        }
        else
        {
            lifeTimer = TimeSpan.FromSeconds(0);
        }
	}

	public static void SetLifeTimer(int _seconds)
	{
		actionSeconds = _seconds;
		SetActionPoint();
    }

    public static int GetTicketCount()
    {
        return ticket;
    }

	private void OnApplicationFocus(bool _focus)
	{
		if (_focus)
		{
		}
	}
}
