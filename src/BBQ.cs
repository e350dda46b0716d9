/*
 * Runs one round of a grilling game on a UI panel: customers arrive in three counter slots, order
 * one or two dishes, lose patience over time and pay gold when served, while ingredients on the
 * grill advance through cooking states per side. OnAwake caches child transforms and subscribes
 * seven notification handlers. OnOpen resets the round and shows the task panel, and clicking that
 * panel starts three repeating timers: TimeCount, CreateCustomer and LifeCount. Customers,
 * ingredients and the countdown live in the shared TemDic singleton, so other components change
 * them through the notifications handled here. GameOver ends the round on timeout or on reaching
 * the top grade, and OnDisable clears the shared state and the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BBQ : UIBase
{
	/// <summary>
	/// Gold earned in this round only. It is added to TemDic.instance.gold and saved only when the
	/// win screen is confirmed.
	/// </summary>
	private int m_Gold;
	/// <summary>
	/// Grade name reached so far. ExChang replaces it as gold crosses each threshold, and GameOver
	/// uses it as part of a sprite path and as the value saved to the Guanka table.
	/// </summary>
	private string m_TemGrade = "失败";
	private int m_Time;
	/// <summary>
	/// Set when the task panel is clicked. CreateCustomer and TimeCount do nothing until then.
	/// </summary>
	private bool m_Start;
	private int m_CustomerNum;
	/// <summary>
	/// Local positions of the three counter slots. A customer's slot index, taken from its name
	/// suffix, picks the entry here for its walk target and its life bar.
	/// </summary>
	private Vector3[] pos = new Vector3[]
	{
		new Vector3(-313f, 53f, 0f),
		new Vector3(0f, 53f, 0f),
		new Vector3(313f, 53f, 0f)
	};
	private bool[] m_SlotTaken = new bool[3];
	/// <summary>
	/// One flag per grade threshold (columns 1, 2 and 3 of the level row), so each grade
	/// notification and GradeBack start happens at most once per round.
	/// </summary>
	private bool[] m_Grade = new bool[3];
	/// <summary>
	/// Grade stored in the Guanka table for this level when the panel opened. The win screen
	/// compares it with m_TemGrade to decide whether to overwrite it.
	/// </summary>
	private string m_OldGrade;

	private GameObject m_Task;

	private GameObject m_CuPre;

	private Transform m_LeftFood;

	private Transform m_LeftPic;

	private Transform m_RightFood;

	private Transform m_RightPic;

	/// <summary>
	/// Keys of the foods unlocked for this level. Customer orders are drawn only from this list.
	/// </summary>
	private List<string> m_TemFoods;

	/// <summary>
	/// Resolves the panel's parts by fixed child index, so reordering the prefab's children breaks
	/// these lookups. It also subscribes to the notifications that drag, drop and serving code
	/// post. OnDisable removes those same seven names.
	/// </summary>
	public override void OnAwake()
	{
		this.m_Task = base.transform.GetChild(2).gameObject;
		this.m_LeftPic = base.transform.GetChild(1).GetChild(3);
		this.m_LeftFood = base.transform.GetChild(1).GetChild(4);
		this.m_RightPic = base.transform.GetChild(1).GetChild(1);
		this.m_RightFood = base.transform.GetChild(1).GetChild(2);
		// Gives TemDic a fresh ingredient list before any CreateFood notification can add to it.
		TemDic.instance.ingredients = new List<Ingredients>();
		NotificationCenter.instance.RegisterObserver("CreateFood", new Action<NotData>(this.CreateFood));
		NotificationCenter.instance.RegisterObserver("CloseAni", new Action<NotData>(this.CloseAni));
		NotificationCenter.instance.RegisterObserver("RecordTime", new Action<NotData>(this.RecordTime));
		NotificationCenter.instance.RegisterObserver("OpenAni", new Action<NotData>(this.OpenAni));
		NotificationCenter.instance.RegisterObserver("ChangeFood", new Action<NotData>(this.ChangeFood));
		NotificationCenter.instance.RegisterObserver("ExChang", new Action<NotData>(this.ExChang));
		NotificationCenter.instance.RegisterObserver("DropFood", new Action<NotData>(this.DropFood));
		this.m_CuPre = Resources.Load<GameObject>("Prefabs/Customer");
	}

	/// <summary>
	/// Resets a round each time the panel opens. It sets the HUD to zero, loads the level's time
	/// limit and unlocked foods, and reads the bought extra lives from the Shop table. The round
	/// itself starts only after the task panel finishes scaling in and is clicked (see OnTaskCom).
	/// </summary>
	public override void OnOpen()
	{
		base.OnOpen();
		TemDic.instance.playad = false;
        AudioManager.Instance.BGMPlay("BBQ");
		this.m_Task.SetActive(true);

		AudioManager.Instance.SoundPlay("本关任务");

		// Snaps the task panel to scale 0 so the next tween grows it to full size over 1.5 s. Its
		// button is enabled only when that tween completes.
		this.m_Task.transform.DOScale(0f, 0f);
		this.m_Task.transform.DOScale(1f, 1.5f).OnComplete(delegate()
		{
			this.OnTaskCom();
		});
		base.transform.localPosition = new Vector3(0f, 87f, 0f);
		NotificationCenter.instance.PostNotification("ActBQItem", null);
		NotificationCenter.instance.PostNotification("UpGrade", new NotData(new object[]
		{
			0,
			"tong"
		}));
		NotificationCenter.instance.PostNotification("UpGold", new NotData(new object[]
		{
			0
		}));
		NotificationCenter.instance.PostNotification("UpTime", new NotData(new object[]
		{
			0
		}));
		// Column 4 of the current level's row is the round length in seconds, and TimeCount counts
		// it down.
		TemDic.instance.Time = Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][4]);
		TemDic.instance.customers = new List<Customer>();
		this.UnlockFood();
		List<ArrayList> list = SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectMoreFiled("select * from  Shop");
		// Rows 2, 3 and 4 of the Shop table are checked in order, and a later match overrides an
		// earlier one. For example, if rows 2 and 4 both have 1 in column 2, lifenum ends as 3 and
		// only child 2 of the life display stays active. If none match, lifenum keeps its previous
		// value.
		if (Convert.ToInt32(list[2][2]) == 1)
		{
			TemDic.instance.lifenum = 1;
			base.transform.GetChild(1).GetChild(6).GetChild(0).gameObject.SetActive(true);
		}
		if (Convert.ToInt32(list[3][2]) == 1)
		{
			TemDic.instance.lifenum = 2;
			base.transform.GetChild(1).GetChild(6).GetChild(0).gameObject.SetActive(false);
			base.transform.GetChild(1).GetChild(6).GetChild(1).gameObject.SetActive(true);
		}
		if (Convert.ToInt32(list[4][2]) == 1)
		{
			TemDic.instance.lifenum = 3;
			base.transform.GetChild(1).GetChild(6).GetChild(0).gameObject.SetActive(false);
			base.transform.GetChild(1).GetChild(6).GetChild(1).gameObject.SetActive(false);
			base.transform.GetChild(1).GetChild(6).GetChild(2).gameObject.SetActive(true);
		}
		// The level name is concatenated into the SQL text, and the result is turned into a string
		// for the grade comparisons in GameOver.
		this.m_OldGrade = SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectOneFiled("select Grade from  Guanka where Name=" + TemDic.instance.guan).ToString();
	}

	/// <summary>
	/// Unity calls Start once, after the first enable, so these task texts are filled from the
	/// level row on the first open only: columns 3, 2 and 1 are the three grade targets, and the
	/// level name goes to the title.
	/// </summary>
	private void Start()
	{
		this.m_Task.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = TemDic.instance.guanka[TemDic.instance.guan][3].ToString();
		this.m_Task.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = TemDic.instance.guanka[TemDic.instance.guan][2].ToString();
		this.m_Task.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = TemDic.instance.guanka[TemDic.instance.guan][1].ToString();
		this.m_Task.transform.GetChild(1).GetComponent<Text>().text = TemDic.instance.guan;
	}

	/// <summary>
	/// Unlocks every food whose required level (column 4 of its foods entry) is at or below the
	/// numeric level. For example, at level 3 a food needing level 2 is added to m_TemFoods, and
	/// its picture and its "_0" grill object are shown on whichever side panel has them. A food can
	/// appear on one side, on both sides or on neither.
	/// </summary>
	private void UnlockFood()
	{
		this.m_TemFoods = new List<string>();
		foreach (KeyValuePair<string, List<object>> keyValuePair in TemDic.instance.foods)
		{
			if (Convert.ToInt32(keyValuePair.Value[4]) <= Convert.ToInt32(TemDic.instance.guan))
			{
				this.m_TemFoods.Add(keyValuePair.Key);
				if (this.m_RightFood.Find(keyValuePair.Key + "_0") != null)
				{
					this.m_RightFood.Find(keyValuePair.Key + "_0").gameObject.SetActive(true);
					this.m_RightPic.Find(keyValuePair.Key).gameObject.SetActive(true);
				}
				if (this.m_LeftFood.Find(keyValuePair.Key + "_0") != null)
				{
					this.m_LeftPic.Find(keyValuePair.Key).gameObject.SetActive(true);
					this.m_LeftFood.Find(keyValuePair.Key + "_0").gameObject.SetActive(true);
				}
			}
		}
		// The FoodHandle component is added only if it is missing, because reopening the panel
		// runs this again on the same objects.
		if (this.m_RightFood.gameObject.GetComponent<FoodHandle>() == null)
		{
			this.m_RightFood.gameObject.AddComponent<FoodHandle>();
		}
		if (this.m_LeftFood.gameObject.GetComponent<FoodHandle>() == null)
		{
			this.m_LeftFood.gameObject.AddComponent<FoodHandle>();
		}
	}

	/// <summary>
	/// Makes the task panel clickable. The click hides the panel, sets m_Start and starts the three
	/// per-round timers: the countdown and the patience check every second, and a customer spawn
	/// attempt every 6 s. The first spawn happens immediately.
	/// </summary>
	private void OnTaskCom()
	{
		this.m_Task.GetComponent<Button>().enabled = true;
		this.m_Task.GetComponent<Button>().onClick.AddListener(delegate()
		{
			this.m_Task.SetActive(false);
			this.m_Start = true;
			// These string-based InvokeRepeating calls are cancelled together by CancelInvoke in
			// GameOver and in ExChang.
			base.InvokeRepeating("TimeCount", 0f, 1f);
			base.InvokeRepeating("CreateCustomer", 0f, 6f);
			base.InvokeRepeating("LifeCount", 0f, 1f);
			// Shows column 1, the first grade target, as the next goal.
			NotificationCenter.instance.PostNotification("UpGrade", new NotData(new object[]
			{
				TemDic.instance.guanka[TemDic.instance.guan][1],
				"tong"
			}));
		});
	}

	private void CreateCustomer()
	{
		// CreateCustomer runs every 6 seconds but only adds a customer while fewer than three are
		// present, matching the three slots in m_SlotTaken and pos.
		if (this.m_Start && TemDic.instance.customers.Count < 3)
		{
			Customer customer = new Customer();
			// Picks one of five customer types (0 to 4). The row's column 0 is the sprite base
			// name and column 1 is the patience in seconds.
			this.m_CustomerNum = UnityEngine.Random.Range(0, 5);
			// m_SlotTaken marks which of the three counter slots is taken; the first free slot index
			// becomes the suffix of the name, for example "xxx_1", and that suffix later picks pos and
			// the life bar position.
			for (int i = 0; i < this.m_SlotTaken.Length; i++)
			{
				if (!this.m_SlotTaken[i])
				{
					customer.Name = TemDic.instance.gukes[this.m_CustomerNum][0].ToString() + "_" + i;
					break;
				}
			}
			customer.Patient = Convert.ToInt32(TemDic.instance.gukes[this.m_CustomerNum][1]);
			customer.State = 0;
			// A customer has five patience steps. LifeCount removes one each time the patience
			// period passes and sends the customer away at zero.
			customer.Life = 5;
			customer.Finish = false;
			GameObject customerGB = UnityEngine.Object.Instantiate<GameObject>(this.m_CuPre);
			// Sprite names follow "<base>_<mood>". Mood 0 is used here and after serving, and
			// LifeCount switches to moods 1 and 2.
			customerGB.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + customer.Name.Split(new char[]
			{
				'_'
			})[0] + "_0");
			// The customer is placed first among the siblings of child 5, so it draws behind the
			// other children there. It starts off-screen at x = -650.
			customerGB.transform.SetParent(base.transform.GetChild(1).GetChild(5));
			customerGB.transform.SetSiblingIndex(0);
			customerGB.transform.localScale = Vector3.one;
			customerGB.GetComponent<Image>().SetNativeSize();
			customerGB.transform.localPosition = new Vector3(-650f, 48f, 0f);
			customer.gb = customerGB;
			customer.gb.name = customer.Name;

			AudioManager.Instance.SoundPlay("出顾客");

			// The coroutine runs synchronously up to its first yield, so the slot is claimed and
			// the customer is listed before this call returns.
			base.StartCoroutine(this.CustomeMove(customer));
		}
	}

	/// <summary>
	/// Sets up a newly spawned customer and walks it to its slot. It first attaches a hidden life
	/// bar at the slot position, then builds an order of one dish (bubble child 0) or two dishes
	/// (bubble child 1). After 5 s it slides the customer to pos[slot].x. On arrival it records the
	/// arrival time in date, pops the order bubble in and sets isCome, which is what lets LifeCount
	/// start draining patience.
	/// </summary>
	private IEnumerator CustomeMove(Customer cus)
	{
		GameObject life = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/life"));
		life.transform.SetParent(base.transform.GetChild(1).GetChild(7));
		life.transform.localPosition = this.pos[int.Parse(cus.Name.Split(new char[]
		{
			'_'
		})[1])];
		life.transform.localScale = Vector3.one;
		// The life bar is named after the slot digit only, for example "1".
		life.name = cus.Name.Split(new char[]
		{
			'_'
		})[1];
		cus.LifeGB = life;
		cus.LifeGB.SetActive(false);
		int slot = int.Parse(cus.Name.Split(new char[]
		{
			'_'
		})[1]);
		// The slot is claimed only here, after the coroutine starts, so m_SlotTaken and the
		// customers list stay in step because both change in the same frame.
		this.m_SlotTaken[slot] = true;
		cus.isCome = false;
		TemDic.instance.customers.Add(cus);
		// Random.Range with int bounds excludes the upper bound, so fnum is 1 or 2. The same rule
		// keeps the food indices inside m_TemFoods.
		int fnum = UnityEngine.Random.Range(1, 3);
		if (fnum == 1)
		{
			int index = UnityEngine.Random.Range(0, this.m_TemFoods.Count);
			cus.gb.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/" + this.m_TemFoods[index]);
			cus.food = this.m_TemFoods[index];
			cus.gb.transform.GetChild(0).DOScale(0.1f, 0f);
		}
		else
		{
			int index2 = UnityEngine.Random.Range(0, this.m_TemFoods.Count);
			int index3 = UnityEngine.Random.Range(0, this.m_TemFoods.Count);
			cus.gb.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/" + this.m_TemFoods[index2]);
			cus.gb.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Menu/" + this.m_TemFoods[index3]);
			// A two-dish order is stored as "a_b". Both picks are independent, so the same food
			// can be ordered twice.
			cus.food = this.m_TemFoods[index2] + "_" + this.m_TemFoods[index3];
			cus.gb.transform.GetChild(1).DOScale(0.1f, 0f);
		}
		yield return new WaitForSeconds(5f);
		// Walk duration grows with the slot, so farther slots take longer: slot 0 takes 1.5 s and
		// slot 2 takes 3.5 s.
		Tweener t = cus.gb.transform.DOLocalMoveX(this.pos[slot].x, 1.5f + slot, false);
		t.OnComplete(delegate()
		{
			t.Kill(false);
			// Patience is measured from arrival, not from spawn, because LifeCount compares
			// against this time.
			cus.date = DateTime.Now;
			if (fnum == 1)
			{
				cus.gb.transform.GetChild(0).gameObject.SetActive(true);
				Tweener t2 = cus.gb.transform.GetChild(0).DOScale(1f, 0.8f);
				t2.OnComplete(delegate()
				{
					t2.Kill(false);
				});
			}
			else
			{
				cus.gb.transform.GetChild(1).gameObject.SetActive(true);
				Tweener t3 = cus.gb.transform.GetChild(1).DOScale(1f, 0.8f);
				t3.OnComplete(delegate()
				{
					t3.Kill(false);
				});
			}
			cus.LifeGB.SetActive(true);
			cus.isCome = true;
		});
		yield break;
	}

	/// <summary>
	/// Runs every second. For each customer who has arrived and is not yet served, it checks
	/// whether the seconds part of the time since date exceeds Patient. If it does, one life is
	/// lost, the date is reset so the next step waits a full period again, and the rightmost
	/// visible heart of the life bar is hidden. For example, with Patient 4 a life is lost once
	/// that value reaches 5.
	/// </summary>
	private void LifeCount()
	{
		if (TemDic.instance.customers.Count > 0)
		{
			DateTime now = DateTime.Now;
			for (int i = 0; i < TemDic.instance.customers.Count; i++)
			{
				if (TemDic.instance.customers[i].Life > 0)
				{
					if (!TemDic.instance.customers[i].Finish && TemDic.instance.customers[i].isCome)
					{
						// TimeSpan.Seconds is the seconds component of the interval, from 0 to 59,
						// not the total elapsed seconds.
						if ((now - TemDic.instance.customers[i].date).Seconds > TemDic.instance.customers[i].Patient)
						{
							TemDic.instance.customers[i].Life--;
							// Life counts down from 5. The sprite switches to mood 1 at 3 lives
							// left and to mood 2 at 1 life left.
							if (TemDic.instance.customers[i].Life == 3)
							{
								TemDic.instance.customers[i].gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + TemDic.instance.customers[i].Name.Split(new char[]
								{
									'_'
								})[0] + "_1");
							}
							else if (TemDic.instance.customers[i].Life == 1)
							{
								TemDic.instance.customers[i].gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + TemDic.instance.customers[i].Name.Split(new char[]
								{
									'_'
								})[0] + "_2");
							}
							for (int j = TemDic.instance.customers[i].LifeGB.transform.childCount - 1; j >= 0; j--)
							{
								if (TemDic.instance.customers[i].LifeGB.transform.GetChild(j).gameObject.activeSelf)
								{
									TemDic.instance.customers[i].LifeGB.transform.GetChild(j).gameObject.SetActive(false);
									TemDic.instance.customers[i].date = now;
									break;
								}
							}
						}
					}
				}
				else
				{
					// A customer whose Life has reached 0 is sent away on the next tick, with no
					// payment.
					AudioManager.Instance.SoundPlay("顾客生气走掉");
					this.CustomerOut(TemDic.instance.customers[i]);
				}
			}
		}
	}

	/// <summary>
	/// Handles "ChangeFood" notifications. Parameter 0 is the order size (1 or 2), parameter 1 is
	/// the customer, and for two-dish orders parameter 2 is which dish icon (0 or 1) to replace
	/// with the tick picture. This overload differs from the private ChangeFood(int, int) used by
	/// the cooking timer.
	/// </summary>
	private void ChangeFood(NotData notData)
	{
		int fnum = (int)notData.GetIndexParam(0);
		Customer customer = (Customer)notData.GetIndexParam(1);
		if (fnum == 1)
		{
			customer.gb.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/对号");
		}
		else
		{
			int index = (int)notData.GetIndexParam(2);
			customer.gb.transform.GetChild(1).GetChild(index).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/对号");
		}
	}

	/// <summary>
	/// Redraws an ingredient's overlay children for the given side's status. Child 2 shows alone
	/// for status 1, and children 0, 1 and 2 show for status 2. When both sides are at status 2,
	/// child 1 is swapped for child 4, which bobs between y 43.5 and 60 forever. Child 3 shows for
	/// status 3.
	/// </summary>
	private void ChangeStates(Ingredients food, int fz)
	{
		int status;
		if (fz == 0)
		{
			status = food.Status_0;
		}
		else
		{
			status = food.Status_1;
		}
		// Stops one short of the last child, so the final child is never hidden here.
		for (int i = 0; i < food.Gb.transform.childCount - 1; i++)
		{
			food.Gb.transform.GetChild(i).gameObject.SetActive(false);
		}
		if (status == 1)
		{
			food.Gb.transform.GetChild(2).gameObject.SetActive(true);
		}
		else if (status == 2)
		{
			food.Gb.transform.GetChild(1).gameObject.SetActive(true);
			food.Gb.transform.GetChild(0).gameObject.SetActive(true);
			food.Gb.transform.GetChild(2).gameObject.SetActive(true);
			if (food.Status_0 == 2 && food.Status_1 == 2)
			{
				food.Gb.transform.GetChild(1).gameObject.SetActive(false);
				food.Gb.transform.GetChild(4).gameObject.SetActive(true);
				// Killing tweens on child 4 first keeps repeated calls from stacking a new endless
				// loop on top of an old one.
				food.Gb.transform.GetChild(4).DOKill();
				food.Gb.transform.GetChild(4).transform.DOLocalMoveY(43.5f, 0f, false);
				food.Gb.transform.GetChild(4).DOLocalMoveY(60f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
			}
		}
		else if (status == 3)
		{
			food.Gb.transform.GetChild(3).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Hides every overlay child except the last one on the given food object.
	/// </summary>
	private void CloseAni(NotData notData)
	{
		GameObject foodGB = (GameObject)notData.GetIndexParam(0);
		for (int i = 0; i < foodGB.transform.childCount - 1; i++)
		{
			foodGB.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same redraw as ChangeStates, with the side taken from the ingredient's FZ. Unlike
	/// ChangeStates, it does not hide the other overlays first. A null parameter is ignored.
	/// </summary>
	private void OpenAni(NotData notData)
	{
		if (notData.GetIndexParam(0) != null)
		{
			Ingredients ingredients = (Ingredients)notData.GetIndexParam(0);
			int status;
			if (ingredients.FZ == 0)
			{
				status = ingredients.Status_0;
			}
			else
			{
				status = ingredients.Status_1;
			}
			if (status == 1)
			{
				ingredients.Gb.transform.GetChild(2).gameObject.SetActive(true);
			}
			else if (status == 2)
			{
				ingredients.Gb.transform.GetChild(1).gameObject.SetActive(true);
				ingredients.Gb.transform.GetChild(0).gameObject.SetActive(true);
				ingredients.Gb.transform.GetChild(2).gameObject.SetActive(true);
				if (ingredients.Status_0 == 2 && ingredients.Status_1 == 2)
				{
					ingredients.Gb.transform.GetChild(1).gameObject.SetActive(false);
					ingredients.Gb.transform.GetChild(4).gameObject.SetActive(true);
					ingredients.Gb.transform.GetChild(4).DOKill();
					ingredients.Gb.transform.GetChild(4).transform.DOLocalMoveY(43.5f, 0f, false);
					ingredients.Gb.transform.GetChild(4).DOLocalMoveY(60f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
				}
			}
			else if (status == 3)
			{
				ingredients.Gb.transform.GetChild(3).gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Registers a food object placed on the grill. The object is renamed
	/// "&lt;base&gt;_&lt;foodIndex&gt;", for example "abc_0" becomes "abc_7" when foodIndex is 7,
	/// so every placed item has a distinct name. It is wrapped in an Ingredients record with both
	/// sides' timers starting now, given dragging, and added to TemDic's list. Its button flips it.
	/// </summary>
	private void CreateFood(NotData notData)
	{
		GameObject foodGB = (GameObject)notData.GetIndexParam(0);
		foodGB.name = foodGB.name.Split(new char[]
		{
			'_'
		})[0] + "_" + TemDic.instance.foodIndex;
		// The food's base name keys into TemDic.instance.foods, so a name without a matching entry
		// throws here. Column 3 of that entry is passed to the constructor.
		Ingredients ingredients = new Ingredients(foodGB.name.Split(new char[]
		{
			'_'
		})[0], foodGB, 0, 0, 0, DateTime.Now, DateTime.Now, 0f, 0f, Convert.ToInt32(TemDic.instance.foods[foodGB.name.Split(new char[]
		{
			'_'
		})[0]][3]), true);
		ingredients.Gb.AddComponent<FoodDrag>();
		// Column 1 of the food entry is the sell price and column 2 is the drop price.
		ingredients.SellPrice = Convert.ToInt32(TemDic.instance.foods[ingredients.Name][1]);
		ingredients.DroPrice = Convert.ToInt32(TemDic.instance.foods[ingredients.Name][2]);
		ingredients.OK = false;
		TemDic.instance.ingredients.Add(ingredients);
		// The counter only grows during a round and is reset to 0 in OnDisable.
		TemDic.instance.foodIndex++;
		// Flipping banks the cooking time of the side being lifted into its RemainTime and starts
		// the clock for the other side. It then shows that side's sprite, rotated 180° for side 1
		// and 0° for side 0, and redraws the overlays. For example, flipping side 0 after 3 s adds
		// 3 to RemainTime_0.
		ingredients.Gb.GetComponent<Button>().onClick.AddListener(delegate()
		{
			AudioManager.Instance.SoundPlay("翻食物", 1f);
			if (ingredients.FZ == 0)
			{
				ingredients.RemainTime_0 = (float)(DateTime.Now - ingredients.Date_0).TotalSeconds + ingredients.RemainTime_0;
				ingredients.FZ = 1;
				ingredients.Date_1 = DateTime.Now;
				ingredients.Gb.transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load<Sprite>("food/" + ingredients.Name + "_" + ingredients.Status_1);
				ingredients.Gb.transform.GetChild(5).DOLocalRotate(new Vector3(0f, 0f, 180f), 0f, RotateMode.Fast);
				this.ChangeStates(ingredients, ingredients.FZ);
			}
			else
			{
				ingredients.RemainTime_1 = (float)(DateTime.Now - ingredients.Date_1).TotalSeconds + ingredients.RemainTime_1;
				ingredients.FZ = 0;
				ingredients.Date_0 = DateTime.Now;
				ingredients.Gb.transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load<Sprite>("food/" + ingredients.Name + "_" + ingredients.Status_0);
				ingredients.Gb.transform.GetChild(5).DOLocalRotate(new Vector3(0f, 0f, 0f), 0f, RotateMode.Fast);
				this.ChangeStates(ingredients, ingredients.FZ);
			}
		});
	}

	/// <summary>
	/// Banks elapsed time for the side currently facing down, the same way a flip does. It does not
	/// reset Date, so the caller must restart that side's clock before cooking resumes.
	/// </summary>
	private void RecordTime(NotData notData)
	{
		Ingredients ingredients = (Ingredients)notData.GetIndexParam(0);
		if (ingredients.FZ == 0)
		{
			ingredients.RemainTime_0 = (float)(DateTime.Now - ingredients.Date_0).TotalSeconds + ingredients.RemainTime_0;
		}
		else
		{
			ingredients.RemainTime_1 = (float)(DateTime.Now - ingredients.Date_1).TotalSeconds + ingredients.RemainTime_1;
		}
	}

	/// <summary>
	/// Runs every second once the round has started. It runs the one-time guide when the guide flag
	/// is "1", then posts the current time and decrements it. When the time drops below 0 it ends
	/// the round. It also advances every active ingredient's cooking state.
	/// </summary>
	private void TimeCount()
	{
		if (this.m_Start)
		{
			// While the guide flag is "1", the guide runs and sets the flag to "2" when done.
			// SetUpdate(true) runs the tween on unscaled time, so it still plays if "Pause" stops
			// scaled time.
			if (PlayerPrefs.GetString("初始化") == "1")
			{
				NotificationCenter.instance.PostNotification("Pause", null);
				Vector3 startPos = base.transform.GetChild(1).GetChild(2).GetChild(3).localPosition;
				base.transform.GetChild(1).GetChild(2).GetChild(3).GetChild(1).gameObject.SetActive(true);
				base.transform.GetChild(1).GetChild(2).GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				// Two loops of 2 s each move the guide child to (-280, 31). On completion it is
				// put back, its highlight is hidden and its image made transparent, and the game
				// continues.
				base.transform.GetChild(1).GetChild(2).GetChild(3).DOLocalMove(new Vector3(-280f, 31f, 0f), 2f, false).SetLoops(2, LoopType.Restart).SetUpdate(true).OnComplete(delegate()
				{
					base.transform.GetChild(1).GetChild(2).GetChild(3).DOLocalMove(startPos, 0f, false);
					base.transform.GetChild(1).GetChild(2).GetChild(3).GetChild(1).gameObject.SetActive(false);
					base.transform.GetChild(1).GetChild(2).GetChild(3).GetChild(0).GetComponent<Image>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
					PlayerPrefs.SetString("初始化", "2");
					NotificationCenter.instance.PostNotification("Continue", null);
				});
			}
			NotificationCenter.instance.PostNotification("UpTime", new NotData(new object[]
			{
				TemDic.instance.Time
			}));
			// The value is posted before it is decremented. For example, a 60 s level posts 60
			// down to 0, then the tick after showing 0 sets Time to -1 and calls GameOver.
			TemDic.instance.Time--;
			if (TemDic.instance.Time < 0)
			{
				this.GameOver();
			}
			// The alarm is requested on each tick between 24 and 1 seconds left, unless
			// TemDic.isShake is already set.
			if (TemDic.instance.Time < 25 && TemDic.instance.Time > 0 && !TemDic.instance.isShake)
			{
				AudioManager.Instance.SoundPlay("闹钟", 1f);
				NotificationCenter.instance.PostNotification("ClockShake", new NotData(new object[]
				{
					true
				}));
			}
			for (int i = 0; i < TemDic.instance.ingredients.Count; i++)
			{
				if (TemDic.instance.ingredients[i] != null && TemDic.instance.ingredients[i].IsAcess)
				{
					int status;
					float cookedTime;
					// Cooked time for the side facing down is the time since its clock started
					// plus what was banked before a flip. For example, 2 s banked plus 4 s since
					// the last flip gives 6 s.
					if (TemDic.instance.ingredients[i].FZ == 0)
					{
						status = TemDic.instance.ingredients[i].Status_0;
						cookedTime = (float)(DateTime.Now - TemDic.instance.ingredients[i].Date_0).TotalSeconds + TemDic.instance.ingredients[i].RemainTime_0;
					}
					else
					{
						status = TemDic.instance.ingredients[i].Status_1;
						cookedTime = (float)(DateTime.Now - TemDic.instance.ingredients[i].Date_1).TotalSeconds + TemDic.instance.ingredients[i].RemainTime_1;
					}
					// Statuses 0 and 1 advance after the food's CookTime, and status 2 advances to
					// 3 after another 10 s. Because ChangeFood resets all timers, each step is
					// timed from zero.
					if (status < 2)
					{
						if (cookedTime > TemDic.instance.ingredients[i].CookTime)
						{
							this.ChangeFood(i, status);
						}
					}
					else if (status > 1 && status < 3 && cookedTime > 10f)
					{
						this.ChangeFood(i, status);

                        AudioManager.Instance.SoundPlay("食物糊了");

						TemDic.instance.ingredients[i].Gb.transform.GetChild(0).gameObject.SetActive(false);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(1).gameObject.SetActive(false);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(2).gameObject.SetActive(false);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(4).gameObject.SetActive(false);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(3).gameObject.SetActive(true);
						TemDic.instance.ingredients[i].OK = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances the facing-down side's status by one and restarts both sides' timers. Reaching 3 on
	/// one side forces the other side to 3 as well. When both sides are at 2, the item is marked OK
	/// and starts bobbing. On the first such event in guide stage "2" with a customer present, the
	/// item is instead flown to the first taken slot as a hint, and the flag moves to "3".
	/// </summary>
	private void ChangeFood(int i, int status)
	{
		if (TemDic.instance.ingredients[i].FZ == 0)
		{
			TemDic.instance.ingredients[i].Status_0++;
			if (TemDic.instance.ingredients[i].Status_0 == 3)
			{
				TemDic.instance.ingredients[i].Status_1 = 3;
			}
			status = TemDic.instance.ingredients[i].Status_0;
		}
		else
		{
			TemDic.instance.ingredients[i].Status_1++;
			if (TemDic.instance.ingredients[i].Status_1 == 3)
			{
				TemDic.instance.ingredients[i].Status_0 = 3;
			}
			status = TemDic.instance.ingredients[i].Status_1;
		}
		// Both sides' dates and banked times are reset, so the next status on either side needs a
		// full new cooking period.
		TemDic.instance.ingredients[i].Date_0 = DateTime.Now;
		TemDic.instance.ingredients[i].Date_1 = DateTime.Now;
		TemDic.instance.ingredients[i].RemainTime_0 = 0f;
		TemDic.instance.ingredients[i].RemainTime_1 = 0f;
		// The grill sprite name is "<food>_<status>", so each food needs a sprite for each status
		// it can reach.
		TemDic.instance.ingredients[i].Gb.transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load<Sprite>("food/" + TemDic.instance.ingredients[i].Name + "_" + status);
		if (status == 1)
		{
			TemDic.instance.ingredients[i].Gb.transform.GetChild(2).gameObject.SetActive(true);
		}
		else if (status == 2)
		{
            AudioManager.Instance.SoundPlay("食物熟了");

			TemDic.instance.ingredients[i].Gb.transform.GetChild(0).gameObject.SetActive(true);
			TemDic.instance.ingredients[i].Gb.transform.GetChild(1).gameObject.SetActive(true);
			if (TemDic.instance.ingredients[i].Status_1 == 2 && TemDic.instance.ingredients[i].Status_0 == 2)
			{
				TemDic.instance.ingredients[i].OK = true;
				TemDic.instance.ingredients[i].Gb.transform.GetChild(1).gameObject.SetActive(false);
				TemDic.instance.ingredients[i].Gb.transform.GetChild(4).gameObject.SetActive(true);
				if (PlayerPrefs.GetString("初始化") == "2" && TemDic.instance.customers.Count > 0)
				{
					NotificationCenter.instance.PostNotification("Pause", null);
					// The item is reparented to the panel for the demo so its local position is
					// measured in the same space as pos. The completion callback puts it back
					// under its original parent at its origin.
					Transform oparent = TemDic.instance.ingredients[i].Gb.transform.parent;
					TemDic.instance.ingredients[i].Gb.transform.SetParent(base.transform);
					Vector3 localPosition = TemDic.instance.ingredients[i].Gb.transform.localPosition;
					Vector3 target = new Vector3(0f, 0f, 0f);
					// The target is the first taken slot in order 0, 1, 2, falling back to the
					// origin if none is taken.
					if (this.m_SlotTaken[0])
					{
						target = this.pos[0];
					}
					else if (this.m_SlotTaken[1])
					{
						target = this.pos[1];
					}
					else if (this.m_SlotTaken[2])
					{
						target = this.pos[2];
					}
					// Hides every overlay except the last two children during the demo. The
					// callback then re-shows child 4 and restarts its bob.
					for (int j = 0; j < TemDic.instance.ingredients[i].Gb.transform.childCount - 2; j++)
					{
						TemDic.instance.ingredients[i].Gb.transform.GetChild(j).gameObject.SetActive(false);
					}
					TemDic.instance.ingredients[i].Gb.transform.DOLocalMove(target, 2f, false).SetLoops(2, LoopType.Restart).SetUpdate(true).OnComplete(delegate()
					{
						TemDic.instance.ingredients[i].Gb.transform.SetParent(oparent);
						TemDic.instance.ingredients[i].Gb.transform.localPosition = Vector3.zero;
						PlayerPrefs.SetString("初始化", "3");
						NotificationCenter.instance.PostNotification("Continue", null);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(4).gameObject.SetActive(true);
						TemDic.instance.ingredients[i].Gb.transform.GetChild(4).DOLocalMoveY(60f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
					});
				}
				// If the demo did not start (flag not "2", or no customers), the bob starts
				// immediately. If the demo started, the flag is still "2" here and customers are
				// present, so this is skipped and the demo's callback starts the bob instead.
				if (PlayerPrefs.GetString("初始化") != "2" || TemDic.instance.customers.Count == 0)
				{
					TemDic.instance.ingredients[i].Gb.transform.GetChild(4).DOLocalMoveY(60f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
				}
			}
		}
	}

	/// <summary>
	/// Ends the round. It stops all timers and coroutines, shows the result overlay (child 3), and
	/// picks win or lose by comparing round gold with column 1 of the level row, the first grade
	/// threshold.
	/// </summary>
	private void GameOver()
	{
		this.CancelInvoke();
		StopAllCoroutines();
		NotificationCenter.instance.PostNotification("CloseClockAni", null);
		base.transform.GetChild(3).gameObject.SetActive(true);
		if (this.m_Gold >= Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][1]))
		{
            AudioManager.Instance.SoundPlay("胜利");

			base.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
			base.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("notice/" + this.m_TemGrade);
			base.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = this.m_Gold.ToString();
			base.transform.GetChild(3).GetChild(0).GetChild(2).GetComponent<Text>().text = this.m_Gold.ToString();
			base.transform.GetChild(3).GetChild(0).DOScale(1f, 0.8f);
			base.transform.GetChild(3).gameObject.GetComponent<Button>().onClick.AddListener(delegate()
			{
				// Winning the highest unlocked level unlocks the next one, capped at 16. Passing
				// the cap also sets the completion flag. For example, winning level 5 with
				// maxlevel 5 stores 6.
				if (int.Parse(TemDic.instance.guan) == TemDic.instance.maxlevel)
				{
					TemDic.instance.maxlevel++;
					if (TemDic.instance.maxlevel > 16)
					{
						TemDic.instance.maxlevel = 16;
						PlayerPrefs.SetString("通关", "1");
					}
					SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Game set MaxLevel='" + TemDic.instance.maxlevel + "'");
				}
				TemDic.instance.gold += this.m_Gold;
				SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Game set Gold='" + TemDic.instance.gold + "'");
				// The grade is saved when there was none or it was the lowest, or when it rises
				// from "yin" to "jin". For example, an old "yin" with a new "yin" leaves the row
				// unchanged.
				if (this.m_OldGrade == string.Empty || this.m_OldGrade == "tong")
				{
					SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Guanka  set Grade = '" + this.m_TemGrade + "'where Name='" + TemDic.instance.guan + "'");
				}
				else if (this.m_OldGrade == "yin" && this.m_TemGrade == "jin")
				{
					SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Guanka  set Grade = '" + this.m_TemGrade + "'where Name='" + TemDic.instance.guan + "'");
				}
				NotificationCenter.instance.PostNotification("CloseItem", null);
				GameManager.Instance.UIManager.OpenUI("Main");
				GameManager.Instance.UIManager.CloseUI("BBQ");
			});
		}
		else
		{
            AudioManager.Instance.SoundPlay("失败");

			base.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
			base.transform.GetChild(3).GetChild(1).DOScale(1f, 0.8f);
			base.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate()
			{
				// Retry closes and reopens this panel, which runs OnOpen again for a fresh round.
				base.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
				GameManager.Instance.UIManager.CloseUI("BBQ");
				GameManager.Instance.UIManager.OpenUI("BBQ");
			});
			base.transform.GetChild(3).GetChild(1).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate()
			{
				NotificationCenter.instance.PostNotification("CloseItem", null);
				GameManager.Instance.UIManager.OpenUI("Main");
				GameManager.Instance.UIManager.CloseUI("BBQ");
			});
		}
		base.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(false);
	}

	/// <summary>
	/// Handles a served customer. Parameter 0 is the payment and parameter 1 is the customer.
	/// Setting Finish stops LifeCount from draining them. A coin is spawned under the customer, and
	/// only clicking it credits the gold, updates the grade and sends the customer away.
	/// </summary>
	private void ExChang(NotData notData)
	{
		int pay = (int)notData.GetIndexParam(0);
		Customer cus = (Customer)notData.GetIndexParam(1);
		cus.Finish = true;
		cus.gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + cus.Name.Split(new char[]
		{
			'_'
		})[0] + "_0");
		cus.LifeGB.SetActive(false);
		GameObject gold = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/gold"));
		gold.transform.SetParent(cus.gb.transform);
		gold.transform.localPosition = new Vector3(0f, -66f, 0f);
		gold.transform.localScale = Vector3.one;
		gold.GetComponent<Button>().onClick.AddListener(delegate()
		{
            m_Gold += pay;

            AudioManager.Instance.SoundPlay("点金币");

            NotificationCenter.instance.PostNotification("UpGold", new NotData(new object[]
			{
				this.m_Gold
			}));
			// Columns 1, 2 and 3 of the level row are the grade thresholds. For example, with
			// 100/200/300, reaching 150 awards the first grade and shows 200 as the next target.
			// Reaching 320 awards the top grade directly, because the branches test ranges, not
			// order.
			if (this.m_Gold >= Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][1]) && this.m_Gold < Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][2]))
			{
				if (!this.m_Grade[0])
				{
					NotificationCenter.instance.PostNotification("UpGrade", new NotData(new object[]
					{
						TemDic.instance.guanka[TemDic.instance.guan][2],
						"yin"
					}));
					NotificationCenter.instance.PostNotification("ShowGrade", new NotData(new object[]
					{
						"huodetong"
					}));
					this.m_Grade[0] = true;
					this.m_TemGrade = "tong";
					base.StartCoroutine(this.GradeBack());
				}
			}
			else if (this.m_Gold >= Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][2]) && this.m_Gold < Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][3]))
			{
				if (!this.m_Grade[1])
				{
					NotificationCenter.instance.PostNotification("UpGrade", new NotData(new object[]
					{
						TemDic.instance.guanka[TemDic.instance.guan][3],
						"jin"
					}));
					NotificationCenter.instance.PostNotification("ShowGrade", new NotData(new object[]
					{
						"huodeyin"
					}));
					this.m_Grade[1] = true;
					this.m_TemGrade = "yin";
					base.StartCoroutine(this.GradeBack());
				}
			}
			else if (this.m_Gold >= Convert.ToInt32(TemDic.instance.guanka[TemDic.instance.guan][3]) && !this.m_Grade[2])
			{
				NotificationCenter.instance.PostNotification("UpGrade", new NotData(new object[]
				{
					TemDic.instance.guanka[TemDic.instance.guan][3],
					"jin"
				}));
				NotificationCenter.instance.PostNotification("ShowGrade", new NotData(new object[]
				{
					"huodejin"
				}));
				this.m_Grade[2] = true;
				this.m_TemGrade = "jin";
				// Reaching the top grade stops the timers at once, and GradeBack calls GameOver 2
				// s later.
				base.CancelInvoke();
				base.StartCoroutine(this.GradeBack());
			}
			gold.GetComponent<Image>().enabled = false;
			gold.GetComponent<Button>().enabled = false;
			gold.transform.GetChild(0).gameObject.SetActive(true);
			// After the coin is clicked it stops being clickable, shows "+<pay>", rises to y 186
			// over 1 s and destroys itself.
			gold.transform.GetChild(0).GetComponent<Text>().text = "+" + pay;
			gold.transform.DOLocalMoveY(186f, 1f, false).OnComplete(delegate()
			{
				UnityEngine.Object.Destroy(gold);
			});
			this.CustomerOut(cus);
		});
	}

	/// <summary>
	/// Sends a customer off-screen to x 639 and frees their slot at once, so CreateCustomer can
	/// fill it while they are still leaving. The exit is faster for higher slots: 2 s for slot 0
	/// and 1 s for slot 2. The object is destroyed when the move finishes.
	/// </summary>
	private void CustomerOut(Customer customer)
	{
		customer.LifeGB.SetActive(false);
		for (int i = 0; i < customer.gb.transform.childCount; i++)
		{
			customer.gb.transform.GetChild(i).gameObject.SetActive(false);
		}
		Tweener tweener = customer.gb.transform.DOLocalMoveX(639f, 2f - int.Parse(customer.Name.Split(new char[]
		{
			'_'
		})[1]) * 0.5f, false);
		TemDic.instance.customers.Remove(customer);
		this.m_SlotTaken[int.Parse(customer.Name.Split(new char[]
		{
			'_'
		})[1])] = false;
		tweener.OnComplete(delegate()
		{
			UnityEngine.Object.Destroy(customer.gb);
			tweener.Kill(false);
		});
	}

	/// <summary>
	/// A dropped food costs its price from round gold, and gold can go below zero.
	/// </summary>
	private void DropFood(NotData notData)
	{
		int price = (int)notData.GetIndexParam(0);
		this.m_Gold -= price;
		NotificationCenter.instance.PostNotification("UpGold", new NotData(new object[]
		{
			this.m_Gold
		}));
	}

	/// <summary>
	/// Clears the shared round state in TemDic and removes the seven notification names subscribed
	/// in OnAwake. Unity calls this on disable, so closing the panel ends the subscriptions as
	/// well.
	/// </summary>
	private void OnDisable()
	{
		TemDic.instance.ingredients = new List<Ingredients>();
		TemDic.instance.customers = null;
		TemDic.instance.foodIndex = 0;
		NotificationCenter.instance.notDic.Remove("CreateFood");
		NotificationCenter.instance.notDic.Remove("CloseAni");
		NotificationCenter.instance.notDic.Remove("RecordTime");
		NotificationCenter.instance.notDic.Remove("OpenAni");
		NotificationCenter.instance.notDic.Remove("ChangeFood");
		NotificationCenter.instance.notDic.Remove("ExChang");
		NotificationCenter.instance.notDic.Remove("DropFood");
	}

	/// <summary>
	/// Hides the grade banner after 2 s. If the grade reached is the top one, it then ends the
	/// round.
	/// </summary>
	private IEnumerator GradeBack()
	{
		yield return new WaitForSeconds(2f);
		NotificationCenter.instance.PostNotification("CloseShowGrade", null);
		if (this.m_TemGrade == "jin")
		{
			this.GameOver();
		}
		yield break;
	}
}
